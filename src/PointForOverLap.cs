using UnityEngine;

/// <summary>
/// A probe circle for CollideDetection: point is the offset from the object's position and radius
/// is scaled by the object's localScale.x.
/// </summary>
[System.Serializable]
public class PointForOverLap {
    public Vector2 point;
    public float radius;
}
