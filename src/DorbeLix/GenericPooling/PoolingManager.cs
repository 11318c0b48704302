using System.Collections.Generic;
using UnityEngine;

namespace DorbeLix.GenericPooling
{
    /// <summary>
    /// Singleton whose pools are static; the instance only parents inactive pooled objects.
    /// </summary>
    public class PoolingManager : MonoBehaviour
    {
        private static PoolingManager _instance;

        /// <summary>
        /// Instance of the pool manager, exposed for the static methods.
        /// </summary>
        public static PoolingManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// This contains all the objects that deal with pooling.
        /// </summary>
        private static Dictionary<GameObject, List<GameObject>> _pooledObjects = new Dictionary<GameObject, List<GameObject>>();

        private void Awake()
        {
            // The first instance wins; later copies destroy their own object.
            if (_instance == null)
            {
                _instance = this;
            }
            else if (_instance != this)
            {
                Destroy(gameObject);
            }

            DontDestroyOnLoad(this);
        }

        /// <summary>
        /// Creates a pool of the target prefab
        /// </summary>
        /// <param name="prefab">Target prefab</param>
        /// <param name="poolSize">Max amount of object in the pool</param>
        public static void CreatePool(GameObject prefab, int poolSize)
        {
            // A null prefab or zero size is ignored; a negative size adds nothing.
            if (prefab == null || poolSize == 0)
                return;

            // Calling this again for the same prefab adds more objects to its existing pool.
            if (!_pooledObjects.ContainsKey(prefab))
            {
                List<GameObject> _objectList = new List<GameObject>();
                _pooledObjects.Add(prefab, _objectList);
            }

            bool _setPrefabActive = prefab.activeSelf;

            // The prefab is deactivated while instantiating, so copies are created inactive and
            // their OnEnable does not run yet.
            prefab.SetActive(false);

            for (int i = 0; i < poolSize; i++)
            {
                GameObject _newObject = Instantiate(prefab);
                // Needs the instance from Awake; creating a pool before that fails.
                _newObject.transform.SetParent(_instance.transform);

                // Add pooled object to the list.
                _pooledObjects[prefab].Add(_newObject);
            }

            // Restore the original active state of the prefab.
            prefab.SetActive(_setPrefabActive);
        }

        /// <summary>
        /// Spawns an object of a particular type that is unused in the pool or a new object will be added to the pool if pool is full.
        /// </summary>
        /// <param name="prefab">Target prefab</param>
        /// <param name="parent">Parent transform of the spawned object</param>
        /// <returns>An instance of the target prefab.</returns>
        public static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
        {
            if (_pooledObjects.ContainsKey(prefab))
            {
                // Returns a pooled object that's not being used in the scene.
                for (int i = 0; i < _pooledObjects[prefab].Count; i++)
                {
                    // Inactive objects count as free, so anything deactivated outside Recycle is
                    // reused too.
                    if (!_pooledObjects[prefab][i].activeInHierarchy)
                    {
                        _pooledObjects[prefab][i].transform.SetParent(parent);
                        _pooledObjects[prefab][i].transform.position = position;
                        _pooledObjects[prefab][i].transform.rotation = rotation;
                        _pooledObjects[prefab][i].SetActive(true);
                        return _pooledObjects[prefab][i];
                    }
                }

                // When the pool is exhausted, it grows by one active object and that object stays
                // in the pool.
                GameObject _newObject = Instantiate(prefab);
                _newObject.transform.SetParent(parent);
                _newObject.transform.position = position;
                _newObject.transform.rotation = rotation;

                _pooledObjects[prefab].Add(_newObject);
                Debug.LogWarning("Adding to the object pool. To optimize consider updating the pool size Prefab=" +
                                 prefab.name + " PoolSize=" + _pooledObjects[prefab].Count);

                return _newObject;
            }
            else
            {
                Debug.LogWarning("Object pooling has not been setup for this prefab!");
                return null;
            }
        }

        /// <summary>
        /// Recycling does not check that the object belongs to a pool; it is reparented and
        /// deactivated.
        /// </summary>
        public static void Recycle(GameObject go)
        {
            go.transform.SetParent(_instance.transform);
            go.SetActive(false);
        }

        /// <summary>
        /// Release all objects from a pool.
        /// </summary>
        /// <param name="prefab">Target object in which the pool will release.</param>
        public static void ReleasePool(GameObject prefab)
        {
            // Destroys every pooled object, including those still active in the scene.
            if (_pooledObjects.ContainsKey(prefab))
            {
                for (int i = 0; i < _pooledObjects[prefab].Count; i++)
                {
                    Destroy(_pooledObjects[prefab][i]);
                }

                // Remove from managed dictionary
                _pooledObjects.Remove(prefab);
            }
        }
    }
}
