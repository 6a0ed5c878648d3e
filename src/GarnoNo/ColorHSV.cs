/*
 * A colour as hue, saturation, value and alpha (all 0..1). Built from a Color, changed through
 * its fields, and turned back into a Color implicitly.
 */
using System;
using UnityEngine;

namespace GarnoNo
{
    public struct ColorHSV
    {
        public float h;
        public float s;
        public float v;
        public float a;

        /// <summary>
        /// RGB to HSV: value is the largest channel, saturation is the spread over it, and hue
        /// depends on which channel is largest.
        /// </summary>
        public ColorHSV(Color color)
        {
            float max = Math.Max(color.r, Math.Max(color.g, color.b));
            float min = Math.Min(color.r, Math.Min(color.g, color.b));
            float delta = max - min;

            h = 0;
            // Greys have delta 0, so their hue stays 0 and the division by delta is skipped.
            if (delta > 0)
            {
                if (max == color.r)
                    h = (color.g - color.b) / delta;
                else if (max == color.g)
                    h = 2 + (color.b - color.r) / delta;
                else
                    h = 4 + (color.r - color.g) / delta;
                // Hue first spans -1..5 sixths. For magenta (1,0,1), red counts as max, h =
                // (0-1)/1 = -1, then -1/6 + 1 = 0.833.
                h /= 6;
                if (h < 0)
                    h += 1;
            }
            // Black has max 0 and gets saturation 0 rather than a division by zero.
            s = max > 0 ? delta / max : 0;
            v = max;
            a = color.a;
        }

        public static implicit operator Color(ColorHSV hsv)
        {
            // Only the fraction of h counts, so 1.2 and -0.2 both give 0.2. Times 6 it picks one
            // of six sectors.
            float h6 = (hsv.h - (float)Math.Floor(hsv.h)) * 6;
            int sector = (int)h6 % 6;
            // f is the position inside the sector; p, q and t are the low, falling and rising
            // channels.
            float f = h6 - (int)h6;
            float p = hsv.v * (1 - hsv.s);
            float q = hsv.v * (1 - hsv.s * f);
            float t = hsv.v * (1 - hsv.s * (1 - f));

            switch (sector)
            {
                case 0: return new Color(hsv.v, t, p, hsv.a);
                case 1: return new Color(q, hsv.v, p, hsv.a);
                case 2: return new Color(p, hsv.v, t, hsv.a);
                case 3: return new Color(p, q, hsv.v, hsv.a);
                case 4: return new Color(t, p, hsv.v, hsv.a);
                default: return new Color(hsv.v, p, q, hsv.a);
            }
        }
    }
}
