/*
 * Connects the Tenjin SDK when the singleton initialises and again whenever the app resumes from
 * pause, reusing the cached instance both times.
 */
using GarnoNo;
using UnityEngine;

#pragma warning disable CS0618
public class TenjinSDKManager : MonoSingleton<TenjinSDKManager>
{
    [HideInInspector]
    public BaseTenjin BaseTenjin = null;

    public override void Init()
    {
        BaseTenjin = Tenjin.getInstance("TENJIN_API_KEY");
        BaseTenjin.Connect();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            BaseTenjin = Tenjin.getInstance("TENJIN_API_KEY");
            BaseTenjin.Connect();
        }
    }
}
