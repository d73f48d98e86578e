using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour {

    static PoolManager _instance;

    public GameObject prefabGO;
    public int poolSize;

    /// <summary>
    /// One queue per prefab, keyed by the prefab's instance ID.
    /// </summary>
    Dictionary<int, Queue<ObjectInstance>> poolDictionary = new Dictionary<int, Queue<ObjectInstance>>();

    public static PoolManager Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
        CreatePool(prefabGO, poolSize);
    }

    /// <summary>
    /// A second call for the same prefab does nothing, even with a larger size.
    /// </summary>
    public void CreatePool(GameObject prefab, int poolSize)
    {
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
                // Each copy starts inactive; the ObjectInstance constructor disables it.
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
            // Round robin: the front object goes to the back, so once all are out the oldest is
            // taken back even if still active. The pool never grows. A prefab pooled with size 0
            // has an empty queue, and Dequeue then throws.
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

            // Looked up once so Reuse needs no search.
            if (gameObject.GetComponent<PoolObject>())
            {
                hasPoolObjectComponent = true;
                poolObject = gameObject.GetComponent<PoolObject>();
            }
        }
        public void Reuse(Vector3 position, Quaternion rotation)
        {
            gameObject.SetActive(true);
            // Every pooled prefab needs a TrailRenderer here. Clearing it before the move keeps a
            // trail from spanning the jump.
            gameObject.GetComponent<TrailRenderer>().Clear();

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
