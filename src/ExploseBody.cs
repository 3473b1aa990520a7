using UnityEngine;
using System.Collections;

/// <summary>
/// Moves the pieces (children of this body) away from its centre at speed, then destroys the body
/// and its pieces after lifeTime seconds.
/// </summary>
public class ExploseBody : MonoBehaviour {

    public float speed = 1f;
    public float lifeTime = 1f;

    private ArrayList pieces;

    public void Explose(ArrayList elems)
    {
        pieces = elems;
    }

    // Update is called once per frame
    void Update () {
        foreach (GameObject piece in pieces)
        {
            piece.transform.localPosition += piece.transform.localPosition.normalized * speed * Time.deltaTime;
        }
        lifeTime -= Time.deltaTime;
        if (lifeTime <= 0)
        {
            Destroy(gameObject);
        }
    }
}
