/*
 * Economy formulas: a value that grows by a fixed factor per level, base * multiplier^level.
 */
using System;

namespace GarnoNo.Economy
{
    public static class FormulaHelper
    {
        public static double CalculateValue(float baseValue, float multiplier, int level)
        {
            return baseValue * Math.Pow(multiplier, level);
        }
    }
}
