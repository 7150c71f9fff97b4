using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Pool
{
    public Transform PoolParent;
    public string Key;
    public GameObject Prefab;
    public int Size;
    public bool GridGen;
}

/// <summary>
/// Pools are filled in Start, so GetPoolObject calls made in another object's Awake find no
/// dictionaries; duplicate keys make Add throw.
/// </summary>
public class ObjectPooler : MonoBehaviour
{
    // public variables

    public List<Pool> Pools;

    // generic variables
    public Dictionary<string, Queue<GameObject>> PoolObjectDictionary;
    private Dictionary<string, GameObject> prefabDictionary;
    private Dictionary<string, Transform> parentDictionary;
    private Dictionary<string, Pool> poolDictionary;

    #region Singleton

    public static ObjectPooler Instance { get; private set; }

    #endregion

    private void Start()
    {
        // A second pooler does not replace Instance but still builds its own pools.
        if(Instance == null)
        {
            Instance = this;
        }
        // create a dictionary
        PoolObjectDictionary = new Dictionary<string, Queue<GameObject>>();
        prefabDictionary = new Dictionary<string, GameObject>();
        parentDictionary = new Dictionary<string, Transform>();
        poolDictionary = new Dictionary<string, Pool>();
        // iterate through all the pools
        foreach (Pool pool in Pools)
        {
            // create a new pool object queue
            Queue<GameObject> objectQueue = new Queue<GameObject>();

            // create the parent object for the pool
            GameObject parentObject = new GameObject
            {
                name = pool.Key + "Pool"
            };
            parentObject.transform.parent = pool.PoolParent;

            // loop through and instantiate objects until it reaches size
            for (int i = 0; i < pool.Size; i++)
            {
                GameObject obj = Instantiate(pool.Prefab);
                obj.transform.parent = parentObject.transform;
                obj.SetActive(false);
                objectQueue.Enqueue(obj);
            }

            // add the entries to the dictionaries
            PoolObjectDictionary.Add(pool.Key, objectQueue);
            prefabDictionary.Add(pool.Key, pool.Prefab);
            parentDictionary.Add(pool.Key, parentObject.transform);
            poolDictionary.Add(pool.Key, pool);
        }
    }

    //retrieve objects from the dictionary
    public GameObject GetPoolObject(string key)
    {
        GameObject poolObject;
        // check to make sure that there's at least one game object in the queue
        if (PoolObjectDictionary[key].Count > 0)
        {
            // dequeue
            poolObject = PoolObjectDictionary[key].Dequeue();
            // Only dequeued objects are activated here; a new Instantiate is active because the
            // prefab is.
            poolObject.SetActive(true);
        }
        else
        {
            // if there is not object in queue
            poolObject = Instantiate(prefabDictionary[key]);
            poolObject.transform.parent = parentDictionary[key];
        }
        return poolObject; // return the game object
    }

    // return objects to the dictionary
    public void ReturnPoolObject(string key, GameObject poolObject)
    {
        // Non-grid objects get their first child switched back on; grid objects are moved back
        // under the pool parent.
        if (!poolDictionary[key].GridGen)
        {
            if (poolObject.transform.childCount > 0)
            {
                poolObject.transform.GetChild(0).gameObject.SetActive(true);
            }
        }
        else
        {
            poolObject.transform.parent = parentDictionary[key];
        }

        // Returning the same object twice queues it twice, so it can be handed out to two users.
        PoolObjectDictionary[key].Enqueue(poolObject);
        poolObject.SetActive(false);
    }
}
