/*
 * Keeps parameter values in a static dictionary, filled by SetDefaults and read by key through
 * GetValue. Each value comes back as a ConfigValue holding its text form, which can be converted
 * to a bool, double or long on request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Firebase remote config for parameters
/// </summary>
public class FirebaseRemoteConfig : MonoBehaviour
{
    static Dictionary<string, object> dictionary = new Dictionary<string, object>();
    public static void SetDefaults(Dictionary<string, object> defaults)
    {
        // Replaces the whole dictionary with the caller's object instead of merging into it, so
        // later changes the caller makes to that object are seen here.
        dictionary = defaults;
    }

    private static List<string> keys;

    public static List<string> Keys
    {
        get
        {
            if (keys == null)
            {
                // Built once on first read and then cached, so a later SetDefaults does not change
                // Keys unless Keys is set again.
                keys = dictionary.Keys.ToList();
            }

            return keys;
        }
        set
        {
            keys = value;
        }
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public static ConfigValue GetValue(string key, string configNamespace = null)
    {
        if (dictionary.ContainsKey(key))
        {
            return new ConfigValue(dictionary[key].ToString());
        }
        else
        {
            // A missing key gives a text value instead of an exception. DoubleValue on that text
            // would throw a FormatException from Convert.
            return new ConfigValue("not contains key" + key);
        }
    }
}

public class ConfigValue
{
    string value;
    public ConfigValue(string data)
    {
        value = data;
    }

    public bool BooleanValue { get { return Convert.ToBoolean(StringValue); } }
    public double DoubleValue { get { return Convert.ToDouble(StringValue); } }
    public long LongValue { get { return Convert.ToInt64(StringValue); } }
    public string StringValue { get { return value; } }
}
