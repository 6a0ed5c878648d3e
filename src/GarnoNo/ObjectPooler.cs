/*
 * Keeps reusable copies of prefabs, grouped in PoolDictionary by the full runtime type name of
 * each prefab component and also held in the flat PooledObjects list. Start fills the pools from
 * ItemsToPool. GetPooledObject hands out an inactive copy, spawning a new one only when the
 * matching item allows expansion, and activates it. Copies go back through
 * PoolableObject.Deactivate or CallAllPooledObjects, which reparent them under the pooler. Start
 * must run before any lookup, since PoolDictionary is created there.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GarnoNo
{
    public class ObjectPooler : MonoSingleton<ObjectPooler>
    {
        public List<ObjectPoolItem> ItemsToPool;
        public Dictionary<string, List<PoolableObject>> PoolDictionary;
        public List<PoolableObject> PooledObjects;

        private void Start()
        {
            PoolDictionary = new Dictionary<string, List<PoolableObject>>();

            foreach (var itemToPool in ItemsToPool) {
                // Several items may share one prefab type; the list is created once and shared,
                // and Key tells their copies apart.
                if (GetList(itemToPool.ObjectToPool.GetType().FullName) == null) {
                    List<PoolableObject> poolableObject = new List<PoolableObject>();
                    PoolDictionary.Add(itemToPool.ObjectToPool.GetType().FullName, poolableObject);
                }

                for (int i = 0; i < itemToPool.AmountToPool; i++) {
                    SpawnObject(itemToPool);
                }
            }
        }

        private void Awake()
        {
        }

        /// <summary>
        /// Deactivates every active copy and reparents all copies under the pooler, whether or not
        /// they were active.
        /// </summary>
        public static void CallAllPooledObjects(bool worldPosStays = true)
        {
            foreach (var poolableObject in MonoSingleton<ObjectPooler>.Instance.PooledObjects) {
                if (poolableObject.gameObject.activeSelf) {
                    poolableObject.Deactivate();
                }

                poolableObject.transform.SetParent(MonoSingleton<ObjectPooler>.Instance.transform, worldPosStays);
            }
        }

        public PoolableObject GetPooledObject(string typeName, string key = "")
        {
            // A null key becomes empty, and an empty key matches a copy with any Key; for example
            // key "" returns the first inactive copy of that type.
            key = key == null ? string.Empty : key.Trim();
            PoolableObject pooledObject = null;

            var poolableObjectsList = GetList(typeName);
            if (poolableObjectsList != null) {
                // Availability is judged by activeInHierarchy, so a copy whose own flag is on but
                // whose parent is inactive also counts as free.
                pooledObject = poolableObjectsList.FirstOrDefault(o =>
                    !o.gameObject.activeInHierarchy && (string.IsNullOrEmpty(key) || o.Key == key));

                if (pooledObject == null) {
                    ObjectPoolItem item =
                        ItemsToPool.FirstOrDefault(o =>
                            o.ObjectToPool.GetType().FullName == typeName && (string.IsNullOrEmpty(key) || o.Key == key));

                    if (item.ShouldExpand) {
                        pooledObject = SpawnObject(item);
                    }
                }

                if (pooledObject != null) {
                    pooledObject.Activate();
                }

                return pooledObject;
            }

            return null;
        }

        /// <summary>
        /// T's full name must equal the runtime type name of the pooled prefab component, or no
        /// pool is found. If the copy lacks a T component, the error is logged and the copy goes
        /// back to the pool; the error is also logged when no copy came back.
        /// </summary>
        public T GetPooledObject<T>(string key = "") where T : Component
        {
            PoolableObject poolableObject = GetPooledObject(typeof(T).FullName, key);
            T component = poolableObject != null ? poolableObject.GetComponent<T>() : default(T);

            if (component == null) {
                Debug.LogError("Component: " + typeof(T) + " does not exist in PooledObject.");

                if (poolableObject != null) {
                    poolableObject.Deactivate();
                }
            }

            return component;
        }

        private List<PoolableObject> GetList(string type)
        {
            List<PoolableObject> list = null;

            if (PoolDictionary.ContainsKey(type))
                list = PoolDictionary[type];

            return list;
        }

        private PoolableObject SpawnObject(ObjectPoolItem item)
        {
            PoolableObject prefab = Instantiate(item.ObjectToPool);
            prefab.gameObject.SetActive(false);
            prefab.transform.SetParent(transform);
            prefab.Key = item.Key.Trim();

            List<PoolableObject> poolableObjects = GetList(item.ObjectToPool.GetType().FullName);
            if (poolableObjects == null) {
                poolableObjects = new List<PoolableObject>();
                PoolDictionary.Add(item.ObjectToPool.GetType().FullName, poolableObjects);
            }

            poolableObjects.Add(prefab);
            PooledObjects.Add(prefab);

            return prefab;
        }
    }
}
