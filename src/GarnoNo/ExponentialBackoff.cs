/*
 * Retries a failed load after a delay that doubles with each failure (1 s, 2 s, 4 s ... up to
 * 64 s). Start schedules one retry (a retry already waiting is not doubled up); Reset, called when
 * the load succeeds, brings the delay back to the start. The waits run as coroutines on a hidden
 * runner object that is kept across scene loads.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GarnoNo
{
    public static class ExponentialBackoff
    {
        private static readonly float InitialDelay = 1f;
        private static readonly float MaxDelay = 64f;

        private static Runner runner;

        public static ExpBackoff CreateExpBackoff(Action retry, string name)
        {
            return new ExpBackoff(retry, name);
        }

        private static Runner GetRunner()
        {
            if (runner == null)
            {
                var go = new GameObject("ExponentialBackoffRunner");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            return runner;
        }

        public class ExpBackoff
        {
            private readonly Action retry;
            private readonly string name;
            private int failures;
            private bool isWaiting;

            public ExpBackoff(Action retry, string name)
            {
                this.retry = retry;
                this.name = name;
            }

            public void Start()
            {
                if (isWaiting)
                    return;

                float delay = Math.Min(MaxDelay, InitialDelay * (float)Math.Pow(2, failures));
                failures++;
                isWaiting = true;
                Debug.Log(name + ": retrying in " + delay + " s");
                GetRunner().StartCoroutine(RetryAfter(delay));
            }

            public void Reset()
            {
                failures = 0;
            }

            private IEnumerator RetryAfter(float delay)
            {
                yield return new WaitForSeconds(delay);
                isWaiting = false;
                retry();
            }
        }

        private class Runner : MonoBehaviour
        {
        }
    }
}
