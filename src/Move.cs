using UnityEngine;

/// <summary>
/// Base of the movers. Each frame DoMove moves the object by the frame's time; past limitRadius
/// from the centre it has left the play area and goes.
/// </summary>
public class Move : MonoBehaviour {

    /// <summary>
    /// Set by BulletManager.GetBullet on the bullets it hands out; null on anything else.
    /// </summary>
    public BulletManager bm;
    /// <summary>
    /// Beyond the ring (4.35) and the farthest spawn points, so what comes in from outside is not
    /// taken away on its way.
    /// </summary>
    public float limitRadius = 10f;

    // Update is called once per frame
    void Update () {
        DoMove(Time.deltaTime);
        if (transform.position.magnitude > limitRadius)
            Leave();
    }

    /// <summary>
    /// Moves the object as that many seconds would. The AIs also call it to catch up a late volley.
    /// </summary>
    public virtual void DoMove(float seconds)
    {
    }

    /// <summary>
    /// A bullet goes back through its BulletManager, anything else is destroyed.
    /// </summary>
    public void Leave()
    {
        if (bm != null)
            bm.AddBullet(gameObject);
        else
            Destroy(gameObject);
    }
}
