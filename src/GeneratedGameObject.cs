using UnityEngine;

/// <summary>
/// A prefab an EnnemyGenerator can spawn, with its weight out of 100.
/// </summary>
[System.Serializable]
public class GeneratedGameObject {
    public GameObject part;
    public int percent;
}
