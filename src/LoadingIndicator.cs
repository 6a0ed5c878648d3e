/*
 * Spins its image clockwise at 600 degrees per second, independent of frame rate.
 */
using UnityEngine;
using GarnoNo;

public class LoadingIndicator : RGMonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        image.transform.Rotate(Vector3.forward * -600 * Time.deltaTime);
    }
}
