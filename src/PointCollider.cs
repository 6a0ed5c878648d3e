/*
 * Holds a PointIndexText reference and an IsSortChanger flag for other scripts to read.
 */
using UnityEngine;

public class PointCollider : MonoBehaviour
{
  public PointIndexText PointIndex;

  public bool IsSortChanger;
}
