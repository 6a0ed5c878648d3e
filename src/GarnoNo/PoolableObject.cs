/*
 * Base for pooled objects. Activate enables the object and then calls Init, while Deactivate fires
 * and clears the one-shot OnDeactivate callback, calls CleanUp and parks the object under the
 * pooler, disabled.
 */
using UnityEngine;
using UnityEngine.Events;

namespace GarnoNo
{
    public abstract class PoolableObject : RGMonoBehaviour
    {
        public string Key { get; set; }
        private bool isActive;

        public abstract void Init();
        public abstract void CleanUp();

        public void Activate()
        {
            gameObject.SetActive(true);
            Init();
            isActive = true;
        }

        public void Deactivate()
        {
            // Cleared before SetActive(false) so OnDisable does not log; a direct SetActive(false)
            // while active logs an error instead.
            isActive = false;

            if (OnDeactivate != null) {
                OnDeactivate(this);
            }
            CleanUp();

            transform.SetParent(ObjectPooler.Instance.transform);
            gameObject.SetActive(false);

            OnDeactivate = null;
        }

        private void OnDisable()
        {
            if (gameObject.activeSelf || !isActive) {
                return;
            }

            Debug.LogError("DONT CALL SETACTIVE ON POOLABLE OBJECTS!!!");
        }

        public UnityAction<PoolableObject> OnDeactivate;
    }
}
