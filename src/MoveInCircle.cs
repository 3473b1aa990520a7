using UnityEngine;

/// <summary>
/// Turns the object's position around the centre at angularSpeed degrees per second
/// (counter-clockwise when positive), keeping its distance.
/// </summary>
public class MoveInCircle : Move {

    public float angularSpeed = 30f;

    public override void DoMove(float seconds)
    {
        float angle = angularSpeed * Mathf.Deg2Rad * seconds;
        Vector3 pos = transform.position;
        float x = pos.x * Mathf.Cos(angle) - pos.y * Mathf.Sin(angle);
        float y = pos.x * Mathf.Sin(angle) + pos.y * Mathf.Cos(angle);
        transform.position = new Vector3(x, y, pos.z);
    }
}
