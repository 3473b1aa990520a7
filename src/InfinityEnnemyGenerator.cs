/*
 * Spawns waves of enemies from weighted prefab choices. Each Get call advances a timer; once it
 * reaches timeBetweenSpawn, Get returns nbByWave inactive instances at this object's position,
 * each randomly rotated, coloured and scaled. Otherwise it returns an empty array.
 */
using UnityEngine;
using System.Collections;

public class InfinityEnnemyGenerator : EnnemyGenerator {

    /// <summary>
    /// Accumulates Time.deltaTime per Get call from 0, so the first wave comes once
    /// timeBetweenSpawn seconds have passed.
    /// </summary>
    float timeSinceSpawn;
    public System.Collections.ArrayList popList;

    protected override void Init()
    {
        if(popList == null)
        {
            popList = new System.Collections.ArrayList();
        }
    }
    
    protected override GameObject[] Get(float currentTime)
    {
        System.Collections.ArrayList aList = new System.Collections.ArrayList();
        if(timeSinceSpawn >= timeBetweenSpawn)
        {
           
            for (int i = 0; i < nbByWave; i++) { 
                int rndRatio = Random.Range(0, 100);
                int stop = 0;
                foreach(GeneratedGameObject ennemy in ennemies)
                {
                

                    // Cumulative percent bands pick the prefab: with percents 70 and 30, rolls
                    // 0–69 choose the first and 70–99 the second. If the percents sum below 100, a
                    // high roll spawns nothing for that slot.
                    if (rndRatio >= stop && rndRatio < stop+ennemy.percent)
                    {
                        GameObject instantiated = Instantiate(ennemy.part);
                        float angle = Random.Range(0, 359);
                        instantiated.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
                        instantiated.transform.position = gameObject.transform.position;
                        Vector3 calcV = Vector3.zero - instantiated.transform.position;
                        // Scale is a third of the distance from the world origin, e.g. 2 at 6
                        // units away.
                        Vector3 scaleVector = new Vector3(calcV.magnitude / 3, calcV.magnitude / 3, calcV.magnitude / 3);
                        instantiated.transform.localScale = scaleVector;
                        instantiated.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground";
                        ColorManager colorManager = instantiated.GetComponent<ColorManager>();
                        int rndColor = Random.Range(0, 100);
                        // rndColor % 3 gives colour id 0, 1 or 2.
                        colorManager.actualIdColor = rndColor % 3;
                        instantiated.SetActive(false);
                        aList.Add(instantiated);
                        break;
                    }
                    stop += ennemy.percent;
                }
            }
            timeSinceSpawn = 0;
        }
        timeSinceSpawn += Time.deltaTime;
      
        return  (GameObject[])aList.ToArray(typeof(GameObject));
    }
}
