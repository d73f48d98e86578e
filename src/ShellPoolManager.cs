using System.Collections.Generic;
using UnityEngine;

public class ShellPoolManager : MonoBehaviour {

    static ShellPoolManager _instance;

    public GameObject prefabGO;
    public int poolSize;

    /// <summary>
    /// Same round-robin pool as PoolManager, with its own singleton and objects.
    /// </summary>
    Dictionary<int, Queue<ObjectInstance>> poolDictionary = new Dictionary<int, Queue<ObjectInstance>>();

    public static ShellPoolManager Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
        CreatePool(prefabGO, poolSize);
    }

    public void CreatePool(GameObject prefab, int poolSize)
    {
        // Repeat calls for a pooled prefab are ignored, whatever the size.
        int poolKey = prefab.GetInstanceID();

        //Check if the dictionary already has this type of object
        if(!poolDictionary.ContainsKey(poolKey))
        {
            //If it doesn't add a queue for this type of prefab
            poolDictionary.Add(poolKey, new Queue<ObjectInstance>());

            //Create a parent GameObject for all the objects of this type of prefab
            GameObject poolHolder = new GameObject(prefab.name + " Pool");
            poolHolder.transform.parent = this.transform;

            for (int i = 0; i < poolSize; i++)
            {
                // Copies start inactive and are parented under the holder.
                ObjectInstance newObject = new ObjectInstance(Instantiate(prefab));
                poolDictionary[poolKey].Enqueue(newObject);
                newObject.SetParent(poolHolder.transform);
            }
        }
    }

    public GameObject ReuseObject(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        int poolKey = prefab.GetInstanceID();

        ObjectInstance objectToReuse = null;

        if (poolDictionary.ContainsKey(poolKey))
        {
            // The oldest object is reused in turn, still active or not. A pool of size 0 throws on
            // Dequeue.
            objectToReuse = poolDictionary[poolKey].Dequeue();
            poolDictionary[poolKey].Enqueue(objectToReuse);

            objectToReuse.Reuse(position, rotation);
        }
        // The prefab must be pooled first; otherwise objectToReuse is still null here.
        return objectToReuse.gameObject;
    }

    public class ObjectInstance
    {
        public GameObject gameObject;

        Transform transform;

        bool hasPoolObjectComponent;
        PoolObject poolObject;

        //Constructor
        public ObjectInstance(GameObject gameObject)
        {
            //When a new GameObject is created for the pool, this Constructor is called, it caches the gameObject, his transform and
            //if it has a PoolObject component, if so, it caches it as well, deactivates the gameObject

            this.gameObject = gameObject;
            transform = gameObject.transform;
            gameObject.SetActive(false);

            if (gameObject.GetComponent<PoolObject>())
            {
                hasPoolObjectComponent = true;
                poolObject = gameObject.GetComponent<PoolObject>();
            }
        }
        public void Reuse(Vector3 position, Quaternion rotation)
        {
            gameObject.SetActive(true);

            // Unlike PoolManager, a TrailRenderer is optional here; shells without one skip the
            // clear.
            if(gameObject.GetComponent<TrailRenderer>() != null)
            {
                gameObject.GetComponent<TrailRenderer>().Clear();
            }
            
            transform.position = position;
            transform.rotation = rotation;            

            if(hasPoolObjectComponent)
            {
                poolObject.OnObjectReuse();
            }
        }

        public void SetParent(Transform parent)
        {
            transform.parent = parent;
        }
    }
}
