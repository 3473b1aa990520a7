using UnityEngine;

/// <summary>
/// Moves along its local up at speed units per second. With KillAtCenter, once it has come in to
/// the centre it leaves as Move does.
/// </summary>
public class moveFoward : Move {

    public float speed = 2f;
    public bool KillAtCenter = false;

    public override void DoMove(float seconds)
    {
        Vector3 step = transform.up * speed * seconds;
        // Coming in while the step points against the position. Once it no longer does, the
        // centre has been reached; things going out from the centre never trigger it.
        bool comingIn = Vector3.Dot(transform.position, step) < 0;
        transform.position += step;
        if (KillAtCenter && comingIn && Vector3.Dot(transform.position, step) >= 0)
            Leave();
    }
}
