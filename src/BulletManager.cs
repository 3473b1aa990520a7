/*
 * Hands out bullets by their index in bulletType. GetBullet instantiates a fresh copy on every
 * call and links its Move component back to this manager, and AddBullet destroys the bullet it
 * receives. Generate would fill listBulletType with nbBulletToGenerate inactive copies per type,
 * placed under BulletParent.
 */
using System.Collections;
using UnityEngine;

public class BulletManager : MonoBehaviour {
    
    private GameObject BulletParent;
    public GameObject[] bulletType;
    private ArrayList listBulletType;
    public int nbBulletToGenerate = 1000;

	// Use this for initialization
	void Start ()
    {
    }
    private void Generate()
    {
        foreach (var t in bulletType)
        {
            ArrayList arr = new ArrayList();
            for (int i = 0; i < nbBulletToGenerate; i++)
            {
                var rep = Instantiate(t);
                rep.SetActive(false);
                rep.transform.parent = BulletParent.transform;
                arr.Add(rep);
            }
            listBulletType.Add(arr);
        }
    }

    public GameObject GetBullet(int type)
    {
        var rep = Instantiate(bulletType[type]);
        // The back-reference is set on each bullet so its Move component can reach this manager.
        rep.GetComponent<Move>().bm = this;
        return rep;
    }

    public void AddBullet(GameObject b)
    {
        Destroy(b);
    }

    void FixedUpdate()
    {
    }

    void OnLevelWasLoaded()
    {
    }
}
