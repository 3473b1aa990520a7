using UnityEngine;

/// <summary>
/// Carried by the player. While isInvunerable is set, nothing of another colour hurts it and
/// ShieldManager leaves its collider off.
/// </summary>
public class CreditManager : MonoBehaviour {

    public bool isInvunerable = false;
}
