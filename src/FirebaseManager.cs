/*
 * Sets up locally configured values and reads the interstitial ad interval from them.
 * StartFirebase stores the defaults. GetAdsInterval returns 25 until then, and the configured
 * value after that. RunOnMainThread queues an action through UnityMainThreadDispatcher.
 */
using GarnoNo;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FirebaseManager : MonoSingleton<FirebaseManager>
{
    private const int kMaxLogSize = 16382;
    protected bool isFirebaseInitialized = false;

    public void StartFirebase()
    {

        // Set configuration defaults
        SetDefaults();
    }
    #region Coroutine

    public IEnumerator ThisWillBeExecutedOnTheMainThread(System.Action method)
    {
        method();
        yield return null;
    }

    public void RunOnMainThread(System.Action method)
    {
        // The action is wrapped in a coroutine that runs it once and then ends, so it runs
        // wherever the dispatcher runs its queued coroutines.
        UnityMainThreadDispatcher.Instance().Enqueue(ThisWillBeExecutedOnTheMainThread(method));
    }

    #endregion

    private void SetDefaults()
    {
        System.Collections.Generic.Dictionary<string, object> defaults =
          new System.Collections.Generic.Dictionary<string, object>();

        // Stored as a double because GetAdsInterval reads it back through DoubleValue.
        defaults.Add("int_ad_delay", 25d);

        FirebaseRemoteConfig.SetDefaults(defaults);

        isFirebaseInitialized = true;
    }

    public float GetAdsInterval()
    {
        if (!isFirebaseInitialized)
        {
            return 25;
        }
        // The value is turned into a string and parsed back, so 25d comes out as 25f.
        return (float)FirebaseRemoteConfig.GetValue("int_ad_delay").DoubleValue;
    }

    private string logText = String.Empty;
    private bool UIEnabled = true;
}
