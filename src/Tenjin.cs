/*
 * Hands out Tenjin SDK instances, one per key. The first request for a key builds a hidden
 * GameObject that survives scene loads, adds the Android component and initialises it with the API
 * key and optional shared secret. The result is cached, so later requests with the same key get
 * the same object.
 */
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable CS0618
/// <summary>
/// This class interfaces between Unity3d and the Native SDKs for iOS and Android.  
/// It creates a game object and component instance of the proper platform-specific SDK.  
/// </summary>
public static class Tenjin
{
    /// <summary>
    /// A dictionary used to cache the TenjinBase instances.
    /// </summary>
    private static Dictionary<string, BaseTenjin> _instances = new Dictionary<string, BaseTenjin>();

    /// <summary>
    /// This retrieves an instance of the Tenjin class that is appropriate to the platform.  
    /// </summary>
    /// <param name="apiKey">Tenjin API key.</param>
    /// <returns>The TenjinBase instance.</returns>
    public static BaseTenjin getInstance(string apiKey)
    {
        if (!_instances.ContainsKey(apiKey))
        {
            _instances.Add(apiKey, createTenjin(apiKey, null));
        }
        return _instances[apiKey];
    }

    /// <summary>
    /// This retrieves an instance of the Tenjin class that is appropriate to the platform.  
    /// </summary>
    /// <param name="apiKey">Tenjin API key.</param>
    /// <param name="sharedSecret">Shared secret.</param>
    /// <returns>The TenjinBase instance.</returns>
    public static BaseTenjin getInstance(string apiKey, string sharedSecret)
    {
        // Key and secret are joined with a dot, so key a with secret b is cached as a.b. A null
        // secret gives the key a. and initialises the same way as the key-only overload.
        string instanceKey = apiKey+"."+sharedSecret;
        if (!_instances.ContainsKey(instanceKey))
        {
            _instances.Add(instanceKey, createTenjin(apiKey, sharedSecret));
        }
        return _instances[instanceKey];
    }

    /// <summary>
    /// Creates an instance of the Tenjin class that is appropriate to the platform.  
    /// </summary>
    /// <param name="apiKey"> Tenjin API key.</param>
    /// <param name="sharedSecret"> Shared secret.</param>
	private static BaseTenjin createTenjin(string apiKey, string sharedSecret)
    {
		GameObject tenjinObject = new GameObject("Tenjin");
		// HideAndDontSave keeps the object out of the hierarchy and out of saved scenes, and
		// DontDestroyOnLoad keeps cached components alive across scene loads.
		tenjinObject.hideFlags = HideFlags.HideAndDontSave;
		UnityEngine.Object.DontDestroyOnLoad(tenjinObject);
		// Always the Android component, whatever the platform.
		BaseTenjin tenjin = tenjinObject.AddComponent<AndroidTenjin>();

		if (sharedSecret != null)
		{
			tenjin.Init(apiKey, sharedSecret);
		}
		else
		{
			tenjin.Init(apiKey);
		}

		return tenjin;
    }

    public delegate void DeferredDeeplinkDelegate(Dictionary<string, string> deferredLinkData);
}
