using GarnoNo;
using UnityEngine;

/// <summary>
/// Clean otherwise undestroyed pooled objects when the scene changes
/// </summary>
public class ObjectPoolerCleaner : MonoBehaviour
{
  private void Awake()
  {
    ObjectPooler.CallAllPooledObjects(true);
  }
}
