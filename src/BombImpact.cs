/*
 * Each frame, finds colliders on the enemy layer inside a circle whose radius is this object's x
 * scale, and sends each eligible one a single ApplyDamage message carrying this bomb's damage.
 */
using UnityEngine;
using System.Collections;

public class BombImpact : MonoBehaviour {
    public LayerMask ennemyLayer;
    public ArrayList blackList;
    public float damage = 10f;

    // Use this for initialization
    void Start () {
        blackList = new ArrayList();
    }
	
	// Update is called once per frame
	void Update () {
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, transform.localScale.x, ennemyLayer);
        foreach (Collider2D c in colliders)
        {
            // Eligible means no ColorManager, colour id 3, or the same colour id as this bomb.
            if (c.GetComponent<ColorManager>() == null || c.GetComponent<ColorManager>().actualIdColor == 3 || c.GetComponent<ColorManager>().actualIdColor == GetComponent<ColorManager>().actualIdColor)
            {
                // blackList keeps a growing circle from hitting the same collider again in later
                // frames.
                if (!blackList.Contains(c))
                {
                    ArrayList arr = new ArrayList();
                    arr.Add(damage);
                    arr.Add(true);
                    arr.Add(false);
                    c.SendMessage("ApplyDamage", arr, SendMessageOptions.DontRequireReceiver);
                    blackList.Add(c);
                }
            }
        }
	}
}
