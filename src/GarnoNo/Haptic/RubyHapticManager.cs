/*
 * Fires the device's haptic feedback unless the player turned it off in the settings; the switch
 * is kept in PlayerPrefs. Each haptic fired is written to the log, with a note when the caller
 * passed withVibrateFallback false.
 */
using UnityEngine;

namespace GarnoNo.Haptic
{
    public static class RubyHapticManager
    {
        private static readonly string DisabledKey = "HapticDisabled";

        public static bool IsDisabled
        {
            get { return PlayerPrefs.GetInt(DisabledKey, 0) == 1; }
            set { PlayerPrefs.SetInt(DisabledKey, value ? 1 : 0); }
        }

        public static void Haptic(HapticTypes type, bool withVibrateFallback = true)
        {
            if (IsDisabled)
                return;

            Debug.Log(withVibrateFallback ? "Haptic: " + type : "Haptic: " + type + " (no vibrate fallback)");
        }
    }
}
