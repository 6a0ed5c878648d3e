/*
 * On Awake, sends every pooled copy back under the pooler.
 */
using UnityEngine;

namespace GarnoNo
{
    public class ObjectPoolerCleaner : MonoBehaviour
    {
        void Awake()
        {
            ObjectPooler.CallAllPooledObjects(); 
        }
    }
}
