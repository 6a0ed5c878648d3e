/*
 * Tracks an upgradeable item's level, saved in PlayerPrefs under the setup's SaveKey, and derives
 * price, current power and max power from the setup's numbers. The level loads lazily on first
 * read or in Init, and each write saves it and marks the cached values dirty so getters recompute
 * only after a change. Price and exponential power use FormulaHelper, floored at the level; linear
 * and max power add a fixed step per level, doubled per multiplier threshold index.
 */
using System.Linq;
using UnityEngine;

namespace GarnoNo.Economy
{
    [System.Serializable]
    public class UpgradeableItem<T> where T : UpgradeableItemSetup
    {
        public T Setup;

        private bool isLoaded = false;

        protected bool isDirtyMaxPower = true;
        protected bool isDirtyPower = true;
        protected bool isDirtyPrice = true;

        protected int currentLevel = 0;

        protected double maxPower = 0;
        protected double currentPower = 0;
        protected double currentPrice = 0;

        public int CurrentLevel
        {
            get
            {
                if (!isLoaded)
                {
                    // Going through the setter writes the loaded value straight back to
                    // PlayerPrefs and also marks max power dirty.
                    CurrentLevel = PlayerPrefs.GetInt(Setup.SaveKey, Setup.DefaultLevel); //default level = -1
                    isLoaded = true;
                    isDirtyPower = true;
                    isDirtyPrice = true;
                }

                return currentLevel;
            }
            private set
            {
                currentLevel = value;
                isDirtyMaxPower = true;
                isDirtyPower = true;
                isDirtyPrice = true;
                PlayerPrefs.SetInt(Setup.SaveKey, currentLevel);
            }
        }

        public int Index { get; set; }

        public void IncreaseLevel()
        {
            CurrentLevel++;
        }

        public void ResetLevel()
        {
            CurrentLevel = 0;
        }

        public virtual double GetCurrentPrice()
        {
            if (isDirtyPrice)
            {
                // A level of -1, the setup's default DefaultLevel, is priced as level 0.
                int level = CurrentLevel != -1 ? CurrentLevel : 0;

                currentPrice = GetValue(Setup.PriceBaseValue, Setup.PriceMultiplier, level);
                isDirtyPrice = false;
            }
            return currentPrice;
        }

        public virtual double GetCurrentPower()
        {
            if (isDirtyPower)
            {
                int level = CurrentLevel != -1 ? CurrentLevel : 0;
                if (Setup.IsPowerExponential)
                {
                    currentPower = GetValue(Setup.PowerBaseValue, Setup.PowerIncreaseValue, level);
                }
                else
                {
                    int multiplierValue = 1;

                    if (Setup.PowerMultiplierLevels.Count > 0)
                    {
                        int multiplierIndex = GetTargetPowerMultiplierIndex();
                        // The step doubles per index: index 2 gives 2^2 = 4, so base 100, step
                        // 100, level 3 gives 100 + 100 * 4 * 3 = 1300.
                        multiplierValue = (int)Mathf.Pow(2, multiplierIndex);
                    }

                    currentPower = Setup.PowerBaseValue + (Setup.PowerIncreaseValue * multiplierValue * Mathf.Max(level, 0));
                }

                isDirtyPower = false;
            }

            return currentPower;
        }

        public virtual double GetMaxPower()
        {
            if (isDirtyMaxPower)
            {
                int multiplierValue = 1;

                if (Setup.PowerMultiplierLevels.Count > 0)
                {
                    int multiplierIndex = GetTargetPowerMultiplierIndex();
                    multiplierValue = (int)Mathf.Pow(2, multiplierIndex);
                }

                // MaxLevel replaces the level here, but the multiplier index still comes from the
                // current level, so max power changes as thresholds are passed.
                maxPower = Setup.PowerBaseValue + (Setup.PowerIncreaseValue * multiplierValue * Mathf.Max(Setup.MaxLevel, 0));
                isDirtyMaxPower = false;
            }

            return maxPower;
        }

        private double GetValue(float baseValue, float multiplier, int level)
        {
            double value = FormulaHelper.CalculateValue(baseValue, multiplier, level);

            // Floors the result at the level: a formula value of 2.5 at level 4 returns 4; a NaN
            // result also fails the test and becomes the level.
            return !(value >= level) ? level : value;
        }

        public int GetTargetPowerMultiplierIndex()
        {
            // Defaults to the list length when CurrentLevel + 1 is below no threshold. Example:
            // thresholds [5, 10] at level 6: 7 < 5 fails, 7 < 10 holds, giving index 1.
            int multiplierIndex = Setup.PowerMultiplierLevels.Count;

            for (int i = 0; i < Setup.PowerMultiplierLevels.Count; i++)
            {
                if (CurrentLevel + 1 < Setup.PowerMultiplierLevels.ElementAt(i))
                {
                    multiplierIndex = i;
                    break;
                }
            }

            return multiplierIndex;
        }

        public bool IsCompleted()
        {
            // With MaxLevel 10, level 9 already counts as complete.
            return CurrentLevel >= Setup.MaxLevel - 1;
        }

        public void Init()
        {
            if (!isLoaded)
            {
                // Writes the field directly, so loading here neither saves back to PlayerPrefs nor
                // dirties max power.
                currentLevel = PlayerPrefs.GetInt(Setup.SaveKey, Setup.DefaultLevel); //default level = -1
                isLoaded = true;
            }

            isDirtyPower = true;
            isDirtyPrice = true;
        }
    }
}
