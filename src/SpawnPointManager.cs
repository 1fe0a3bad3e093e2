/*
 * On Awake, collects every object tagged spawnPoint into a static list, hides their renderers, and
 * hands out spawn transforms from that shared list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SpawnPointManager : MonoBehaviour 
{
    static List<GameObject> list_spawnPoints = new List<GameObject>();
    static int lastSpawnPoint = 0;

    void Awake()
    {
        list_spawnPoints.Clear();
        list_spawnPoints = GameObject.FindGameObjectsWithTag("spawnPoint").ToList();
        
        foreach(GameObject point in list_spawnPoints)
        {
            Renderer rendererTemp =  point.GetComponent<Renderer>();
            if(rendererTemp!=null)
            {
                rendererTemp.enabled = false;
            }
        }
    }
    
    public static Transform GetSpawnPoint()
    {
        // The previous index is passed to AbUtilRand.RandRangeAndAvoid with the range 0 to
        // Count-1, and the result is stored for the next call. Awake must have filled the list
        // first, because an empty list has no valid index.
        lastSpawnPoint = AbUtilRand.RandRangeAndAvoid(0, list_spawnPoints.Count-1,lastSpawnPoint);
        return list_spawnPoints[lastSpawnPoint].transform;
    }
}
