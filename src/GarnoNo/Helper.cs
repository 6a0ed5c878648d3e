/*
 * Angle and direction helpers in degrees, counted anticlockwise from the +x axis, and the
 * tall-screen check that moves the top UI down below a notch.
 */
using System;
using UnityEngine;

namespace GarnoNo
{
    public static class Helper
    {
        /// <summary>
        /// True on notched tall screens (height over width above 2, as on the iPhone X).
        /// </summary>
        public static bool IsIPhoneX => (float)Screen.height / Screen.width > 2f;

        /// <summary>
        /// The angle of the direction from a to b.
        /// </summary>
        public static float AngleBetweenVector2(Vector2 a, Vector2 b)
        {
            return DirectionToDegree(b - a);
        }

        public static float DirectionToDegree(Vector2 dir)
        {
            return (float)(Math.Atan2(dir.y, dir.x) * 180 / Math.PI);
        }

        public static Vector2 DegreeToDirection(float degree)
        {
            double rad = degree * Math.PI / 180;
            return new Vector2((float)Math.Cos(rad), (float)Math.Sin(rad));
        }
    }
}
