/*
 * Thin wrapper over a public List<T> with an indexer, Add, Remove and non-generic enumeration;
 * ReorderableListFloat fixes T to float and carries Serializable so Unity can serialize it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GarnoNo
{
    [System.Serializable]
    public class ReorderableListFloat : ReorderableList<float>{}





    public class ReorderableList<T> :BaseReorderableList, IEnumerable
    {
        public T this[int key]
        {
            get { return List[key]; }
            set { List[key] = value; }
        }

        public List<T> List = new List<T>();

        public void Add(T element)
        {
            List.Add(element);
        }

        public IEnumerator GetEnumerator()
        {
            return List.GetEnumerator();
        }

        /// <summary>
        /// Removes the first equal element; absent elements are ignored.
        /// </summary>
        public void Remove(T element)
        {
            List.Remove(element);
        }
    }
}
