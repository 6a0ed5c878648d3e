/*
 * Shakes its object (the camera) while shakeDuration is above zero: each frame it is moved to a
 * random offset around where it stood when the shake began, and the time runs down; then it goes
 * back to that place.
 */
using UnityEngine;

public class Shake : MonoBehaviour
{
    public float shakeDuration;

    [SerializeField]
    private float shakeAmount = 0.3f;
    [SerializeField]
    private float decreaseFactor = 1f;

    private Vector3 originalPosition;
    private bool isShaking;

    private void Update()
    {
        if (shakeDuration > 0)
        {
            if (!isShaking)
            {
                originalPosition = transform.localPosition;
                isShaking = true;
            }
            transform.localPosition = originalPosition + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * shakeAmount;
            shakeDuration -= Time.deltaTime * decreaseFactor;
        }
        else if (isShaking)
        {
            shakeDuration = 0;
            transform.localPosition = originalPosition;
            isShaking = false;
        }
    }
}
