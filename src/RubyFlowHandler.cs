/*
 * Flies gems from where they were won to the gem counter. An amount is split over at most
 * maxCount gems (shares differ by at most one and add up to the amount); their flights start one
 * after another over the duration. Each gem that arrives hands its share to the AddOnRubyReach
 * callbacks, so the shown total climbs as they land. Distorted flights curve through a random
 * point; two-step flights burst out to that point first, then fly to the counter. The spread
 * scales with the reference camera's view. Times run unscaled.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public class RubyFlowHandler : MonoBehaviour
{
    [SerializeField]
    private GameObject rubyTemplate;
    [SerializeField]
    private float flightTime = 0.6f;

    private Camera referenceCamera;
    private UnityAction<double> onRubyReach;

    public RubyFlowHandler SetReferenceCamera(Camera cam)
    {
        referenceCamera = cam;
        return this;
    }

    public RubyFlowHandler AddOnRubyReach(UnityAction<double> callback)
    {
        onRubyReach += callback;
        return this;
    }

    public void SpawnRubyFlowDistorted(int amount, float duration, int maxCount, Transform from, Transform to)
    {
        SpawnRubyFlow(amount, duration, maxCount, from, to, false);
    }

    public void SpawnRubyFlowTwoStep(int amount, float duration, int maxCount, Transform from, Transform to)
    {
        SpawnRubyFlow(amount, duration, maxCount, from, to, true);
    }

    private void SpawnRubyFlow(int amount, float duration, int maxCount, Transform from, Transform to, bool twoStep)
    {
        int count = Math.Min(amount, maxCount);
        // The last gem starts so that it lands when the duration is over.
        float interval = count > 1 ? Math.Max(duration - flightTime, 0) / (count - 1) : 0;
        float spread = referenceCamera.orthographicSize * 0.2f;

        for (int i = 0; i < count; i++)
        {
            int share = amount / count + (i < amount % count ? 1 : 0);
            Vector3 bend = from.position + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * spread;
            StartCoroutine(FlyRuby(i * interval, share, from.position, bend, to, twoStep));
        }
    }

    private IEnumerator FlyRuby(float delay, double share, Vector3 start, Vector3 bend, Transform to, bool twoStep)
    {
        while (delay > 0)
        {
            delay -= Time.unscaledDeltaTime;
            yield return null;
        }

        var ruby = Instantiate(rubyTemplate);
        ruby.transform.SetParent(transform);
        ruby.SetActive(true);

        float progress = 0;
        while (progress < 1)
        {
            progress = Math.Min(progress + Time.unscaledDeltaTime / flightTime, 1);
            ruby.transform.position = twoStep ? TwoStepPoint(start, bend, to.position, progress) : CurvePoint(start, bend, to.position, progress);
            yield return null;
        }

        Destroy(ruby);
        onRubyReach?.Invoke(share);
    }

    private static Vector3 CurvePoint(Vector3 a, Vector3 b, Vector3 c, float t)
    {
        return a * ((1 - t) * (1 - t)) + b * (2 * (1 - t) * t) + c * (t * t);
    }

    private static Vector3 TwoStepPoint(Vector3 a, Vector3 b, Vector3 c, float t)
    {
        return t < 0.3f ? a + (b - a) * (t / 0.3f) : b + (c - b) * ((t - 0.3f) / 0.7f);
    }
}
