/*
 * Keeps a reusable list of spawned mobs: GetMob hands back an inactive one if there is one, or
 * else instantiates a new inactive copy for the caller to activate, and ResetPool destroys them
 * all.
 */
using System.Collections.Generic;
using UnityEngine;

public class MobSpawnPool : MonoBehaviour
{
    bool notEnoughMobsInPool = true;
    public static MobSpawnPool instance;
    [SerializeField] private GameObject[] pooledMob;

    private List<GameObject> mobs;

    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {        
        // The list is created in Start, so a call to GetMob or ResetPool before then finds no
        // list.
        mobs = new List<GameObject>();
    }

    public void ResetPool()
    {
        if (mobs.Count > 0)
        {
            for (int i = 0; i < mobs.Count; i++)
            {
                Destroy(mobs[i]);
            }
        }
        mobs.Clear();
    }

    public GameObject GetMob()
    {        
        if (mobs.Count > 0)
        {
            for (int i = 0; i < mobs.Count; i++)
            {
                if (!mobs[i].activeInHierarchy)
                {
                    return mobs[i];
                }
            }
        }
        // notEnoughMobsInPool stays true here, so the pool grows by one whenever every mob is
        // active.
        if (notEnoughMobsInPool)
        {
            for (int j = 0; j < pooledMob.Length; j++)
            {
                // The loop returns on its first pass, so new mobs are copies of pooledMob[0], and
                // an empty array gives null.
                GameObject obj = Instantiate(pooledMob[j]);
                obj.SetActive(false);
                mobs.Add(obj);
                return obj;
            }
        }        
        return null;
    }
}
