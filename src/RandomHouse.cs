/*
 * Spawns randomly chosen house prefabs at a start point and moves every active house along its
 * local x on each physics step. Houses whose x falls below the end point's are destroyed. Awake
 * seeds the active list with the scene's starting houses. Spawns come at a jittered interval and,
 * when lengthMatters is set, wait until the newest house has moved its own length away from the
 * start. StopAllHouses freezes both spawning and movement.
 */
using System;
using Boo.Lang;
using UnityEngine;
[Serializable]
public class RandomHouse : MonoBehaviour
{
    public HouseInfo[] housePrefabs;
    /// <summary>
    /// Base seconds between spawns, before the jitter from randomSpawnTimeMargin is added.
    /// </summary>
    public float timeBetweenHouseSpawns;
    public float randomSpawnTimeMargin;
    /// <summary>
    /// Units per second along each house's local x.
    /// </summary>
    public int speedOfHouses;
    public Transform startPoint;
    public Transform endPoint;
    /// <summary>
    /// When set, a new house waits until the newest one has cleared its own length from the start
    /// point.
    /// </summary>
    public bool lengthMatters;
    public HouseInfo[] startingHouses;
    /// <summary>
    /// Holds a time stamp, not a duration: the moment the spawn interval is measured from.
    /// </summary>
    private float timeSinceLastHouse;
    private System.Random random;
    private List<GameObject> houseObjects;
    private List<House> activeHouses;
    /// <summary>
    /// Starts true through the constructor. A spawn clears it when lengthMatters is set, and the
    /// spacing check in FixedUpdate sets it again.
    /// </summary>
    private bool canMakeHouse;
    private GameObject newestHouse;
    /// <summary>
    /// Prefab lengthOfHouse of the newest house, which is the gap it must clear before the next
    /// spawn.
    /// </summary>
    private float newestHouseLength;
    private bool stopAllHouses;
    public RandomHouse()
    {
        canMakeHouse = true;
    }
    public virtual void Awake()
    {
        // Starting the timer here delays the first spawn by at least timeBetweenHouseSpawns.
        timeSinceLastHouse = Time.time;
        random = new System.Random();
        activeHouses = new List<House>();
        {
            HouseInfo[] tempArray = startingHouses;
            for (int i = 0, count = tempArray.Length; i < count; i++)
            {
                HouseInfo houseInfo = tempArray[i];
                // A displacement is drawn and stored, but the starting house keeps the position it
                // was placed at.
                activeHouses.Add(new House { gameObject = houseInfo.gameObject, displacement = UnityEngine.Random.Range(0f, 0.1f) });
            }
        }
    }
    public virtual void FixedUpdate()
    {
        if (!stopAllHouses)
        {
            if ((Time.time - timeSinceLastHouse > timeBetweenHouseSpawns) && canMakeHouse)
            {
                // Shifts the timer by a whole-second offset. With margin 4 the offset is −2 plus 0
                // to 4, so the next spawn comes between 2 s sooner and 2 s later than
                // timeBetweenHouseSpawns.
                timeSinceLastHouse = Time.time - randomSpawnTimeMargin / 2 + random.Next(0, ((int)(randomSpawnTimeMargin + 1)));
                int idx = random.Next(0, housePrefabs.Length);
                // The same random 0 to 0.1 z offset goes into the spawn position and into the
                // House record.
                float z = UnityEngine.Random.Range(0f, 0.1f);
                var houseGO = GameObject.Instantiate(housePrefabs[idx].gameObject, startPoint.position + new Vector3(0, 0, z), housePrefabs[idx].gameObject.transform.rotation) as GameObject;
                houseGO.transform.parent = transform;
                activeHouses.Add(new House { gameObject = houseGO, displacement = z });
                newestHouse = houseGO;
                newestHouseLength = housePrefabs[idx].lengthOfHouse;
                if (lengthMatters) canMakeHouse = false;
            }
            if (activeHouses.Count > 0)
            {
                // Removals are collected and applied after the loop, because removing from
                // activeHouses while enumerating it would break the enumeration.
                var removeHouses = new List<House>();
                {
                    {
                        System.Collections.Generic.IEnumerator<House> houseEnumerator = activeHouses.GetEnumerator();
                        for (House house = default(House); houseEnumerator.MoveNext(); )
                        {
                            house = houseEnumerator.Current;
                            // Translate moves along local x, so the sign of speedOfHouses and the
                            // house's rotation set the world direction.
                            house.gameObject.transform.Translate(new Vector3(speedOfHouses * Time.deltaTime, 0, 0));
                            if (!(house.gameObject.transform.position.x >= endPoint.transform.position.x)) removeHouses.Add(house);
                            if (house.gameObject == newestHouse)
                            {
                                // Spacing check. Example: start x is 10 and the newest length is
                                // 6; at house x 3.9, 10 − 3.9 = 6.1 > 6, so spawning is allowed
                                // again.
                                if (!(startPoint.position.x - house.gameObject.transform.position.x <= newestHouseLength))
                                {
                                    canMakeHouse = true;
                                }
                            }
                        }
                    }
                    if (removeHouses.Count > 0)
                    {
                        System.Collections.Generic.IEnumerator<House> removeEnumerator = removeHouses.GetEnumerator();
                        for (House house = default(House); removeEnumerator.MoveNext(); )
                        {
                            house = removeEnumerator.Current;
                            activeHouses.Remove(house);
                            Destroy(house.gameObject);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Nothing in this class clears the flag, so movement and spawning stay stopped.
    /// </summary>
    public virtual void StopAllHouses()
    {
        stopAllHouses = true;
    }
}
