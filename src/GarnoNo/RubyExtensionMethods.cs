/*
 * Small extension helpers used across the game: vector swizzles, colour alpha, range and angle
 * checks, ordinal texts ("1st", "2nd", ...), random picks, and the nearest point on a ray's line.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

namespace GarnoNo
{
    public static class RubyExtensionMethods
    {
        public static Vector2 xy(this Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static Vector3 xy0(this Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public static Color ChangeAlpha(this Color color, float alpha)
        {
            return new Color(color.r, color.g, color.b, alpha);
        }

        public static void SetAlpha(this TMP_Text text, float alpha)
        {
            text.color = text.color.ChangeAlpha(alpha);
        }

        /// <summary>
        /// True when value lies in [min, max].
        /// </summary>
        public static bool Between(this float value, float min, float max)
        {
            return value >= min && value <= max;
        }

        /// <summary>
        /// Signed angle in degrees that turns from to target, anticlockwise positive.
        /// </summary>
        public static float AngleTo(this Vector2 from, Vector2 target)
        {
            double cross = from.x * target.y - from.y * target.x;
            double dot = from.x * target.x + from.y * target.y;
            return (float)(Math.Atan2(cross, dot) * 180 / Math.PI);
        }

        public static string GetOrderText(this int number)
        {
            int lastTwo = number % 100;
            if (lastTwo >= 11 && lastTwo <= 13)
                return number + "th";

            switch (number % 10)
            {
                case 1: return number + "st";
                case 2: return number + "nd";
                case 3: return number + "rd";
                default: return number + "th";
            }
        }

        /// <summary>
        /// A random element, or the default value for an empty list.
        /// </summary>
        public static T GetRandom<T>(this List<T> list)
        {
            if (list.Count == 0)
                return default;
            return list[Random.Range(0, list.Count)];
        }

        /// <summary>
        /// A random element that is not in except (texts compared ignoring case): maxTries random
        /// picks, then a pick among those left; when none is left, the last pick.
        /// </summary>
        public static T GetRandomDistinct<T>(this T[] array, T[] except, int maxTries)
        {
            T pick = default;
            for (int i = 0; i < maxTries; i++)
            {
                pick = array[Random.Range(0, array.Length)];
                if (!IsIn(pick, except))
                    return pick;
            }
            T[] left = Array.FindAll(array, a => !IsIn(a, except));
            return left.Length > 0 ? left[Random.Range(0, left.Length)] : pick;
        }

        private static bool IsIn<T>(T item, T[] list)
        {
            return Array.Exists(list, e => item is string s ? string.Equals(s, e as string, StringComparison.OrdinalIgnoreCase) : Equals(e, item));
        }

        /// <summary>
        /// The point of the ray's line (extended both ways) nearest to point.
        /// </summary>
        public static Vector3 NearestPointOnLine(Vector3 point, Ray line)
        {
            return line.origin + line.direction * Vector3.Dot(point - line.origin, line.direction);
        }
    }
}
