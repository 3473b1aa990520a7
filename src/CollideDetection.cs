/*
 * Each frame, probes a set of circles around the object and either takes damage from matching
 * bombs or passes one touched object to damageApply.
 */
using UnityEngine;
using System.Collections;

public class CollideDetection : MonoBehaviour {
    public PointForOverLap[] points;
    public LayerMask layerMask;

    private damageApply da;

    // Use this for initialization
    void Start () {
        da = GetComponent<damageApply>();
	}
	
	// Update is called once per frame
	void Update () {

        GameObject enemy = null;
        foreach (PointForOverLap point in points)
        {
            // Point offsets are added to the position without rotation or scaling, while the
            // radius is scaled by the x scale.
            Collider2D[] colliders = Physics2D.OverlapCircleAll(point.point + new Vector2(transform.position.x, transform.position.y), point.radius * transform.localScale.x, layerMask);

            foreach (Collider2D c in colliders)
            {
                // A non-player object takes 10 damage from each same-colour bomb collider, once
                // per probe touching it, so overlapping probes stack; other-colour bombs are
                // ignored.
                if (c.gameObject.layer == LayerMask.NameToLayer("Bomb") && gameObject.tag != "Player" && c.gameObject.GetComponent<ColorManager>().actualIdColor == GetComponent<ColorManager>().actualIdColor)
                {
                    ArrayList datas = new ArrayList();
                    datas.Add(10.0f);
                    datas.Add(true);
                    datas.Add(false);
                    GetComponent<LifeManager>().ApplyDamage(datas);
                }
                else if (c.gameObject.layer != LayerMask.NameToLayer("Bomb"))
                {
                    // Only the last non-bomb collider found is kept.
                    enemy = c.gameObject;
                }
            }
        }

        if (enemy != null)
        {
            da.apply(enemy);
        }
	}
}
