// Plain stand-in for part of the Unity engine: AndroidJavaClass/AndroidJavaObject, standing in for the
// Android activity that hosts the channel ad SDK. Calls on the activity are recorded and logged; UChannel answers
// Channel; a rewarded-ad show answers back like the Java side's UnitySendMessage("SDKManager", "onAdClick", id);
// UQuitGame ends the app.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>What the activity's UChannel answers.</summary>
        public static string Channel = "oppo";
        /// <summary>The method names called on the activity, in order.</summary>
        public static readonly List<string> Calls = new List<string>();

        readonly bool activity;

        internal AndroidJavaObject(bool activity) { this.activity = activity; }

        internal static void Clear() { Channel = "oppo"; Calls.Clear(); }

        public void Call(string methodName, params object[] args) => Answer(methodName, args);
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            var r = Answer(methodName, args);
            return r is ReturnType t ? t : default;
        }
        // The only static field asked for is UnityPlayer.currentActivity.
        public FieldType GetStatic<FieldType>(string fieldName) => (FieldType)(object)new AndroidJavaObject(true);
        public void Dispose() { }

        object Answer(string methodName, object[] args)
        {
            if (!activity) return null;
            Calls.Add(methodName);
            Debug.Log("Android: " + methodName + string.Concat(args.Where(a => !(a is AndroidJavaObject))
                .Select(a => " " + (a is string[] ids ? string.Join(",", ids) : a))));
            switch (methodName)
            {
                case "UChannel": return Channel;
                case "UQuitGame": Application.Quit(); break;
                case "UShowReward": UnitySendMessage("SDKManager", "onAdClick", args.Length > 0 ? args[0]?.ToString() : "101"); break;
            }
            return null;
        }

        // As the Java side's UnityPlayer.UnitySendMessage: the named object, else the object with the component of that name.
        static void UnitySendMessage(string objectName, string methodName, string message)
        {
            var go = GameObject.Find(objectName)
                ?? Engine.behaviours.FirstOrDefault(b => b.alive && b.GetType().Name == objectName && b.gameObject.activeInHierarchy)?.gameObject;
            if (go != null) go.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(false) { }
    }
}
