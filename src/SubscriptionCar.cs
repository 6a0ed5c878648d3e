/*
 * Bobs a car image up and down forever, using the curve, duration and height from the game
 * settings. A per-instance phase offset keeps several cars out of step.
 */
using System.Collections;
using GarnoNo;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable CS0618
public class SubscriptionCar : MonoBehaviour 
{
    [SerializeField] float phasing;
    [SerializeField] Image carImage;
    
    // Use this for initialization
    void Start () 
    {
	    StartCoroutine(HandleAnimation(phasing));
	}

    private IEnumerator HandleAnimation(float phasing = 0f)
    {
        phasing = Mathf.Repeat(phasing, 1f);

        float animationTime = GameManager.Instance.GameSettings.CarMarketAnimationTime;
        // The phase picks the starting point in the cycle: phasing 1.25 wraps to 0.25, and with a
        // 2 second animation the timer starts at 0.5.
        float timer = Mathf.Lerp(0f, animationTime, phasing);

        AnimationCurve curve = GameManager.Instance.GameSettings.CarMarketAnimation;
        RectTransform rt = carImage.GetComponent<RectTransform>();

        Vector2 maxAnimPos = rt.anchoredPosition + Vector2.up * GameManager.Instance.GameSettings.MaxCarAnimationHeight;
        Vector2 minAnimPos = rt.anchoredPosition;

        while (true)
        {
            timer += TimeManager.DeltaTime;
            timer = Mathf.Repeat(timer, animationTime);

            var time = timer / animationTime;
            var height = curve.Evaluate(time);

            // Vector2.Lerp clamps its factor, so curve values outside 0..1 stay between the base
            // position and the top height.
            rt.anchoredPosition = Vector2.Lerp(minAnimPos, maxAnimPos, height);
            yield return null;
        }
    }
}
