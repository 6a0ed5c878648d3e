/*
 * Easing functions: the eased value between start and end for a progress of 0..1.
 */
using System;

namespace GarnoNo
{
    public static class Ease
    {
        public static float EaseInOutSine(float start, float end, float value)
        {
            return start - (end - start) * 0.5f * ((float)Math.Cos(Math.PI * value) - 1);
        }
    }
}
