/*
 * Base of the scene singletons. Instance finds the scene's object of type T the first time it is
 * read (and again once that object has been destroyed, e.g. after a scene load) and calls its Init
 * once. Subclasses declare their own Awake, so nothing here rests on a base Awake.
 */
using UnityEngine;

namespace GarnoNo
{
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    // Cached before Init, so an Init that reads Instance gets this object.
                    if (instance != null)
                        instance.Init();
                }
                return instance;
            }
        }

        public virtual void Init()
        {
        }
    }
}
