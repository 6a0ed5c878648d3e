/*
 * The game's frame times. DeltaTime follows the time scale (it stops while the tutorial freezes
 * the game); PlayerDeltaTime is for the player's own input widgets and ignores the time scale.
 */
using UnityEngine;

namespace GarnoNo
{
    public static class TimeManager
    {
        public static float DeltaTime => Time.deltaTime;

        public static float PlayerDeltaTime => Time.unscaledDeltaTime;
    }
}
