/*
 * Serializable tuning data for UpgradeableItem: a ScriptableObject holding the save key, level
 * range, price and power formula inputs and block-upgrade requirements, plus two plain data
 * classes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GarnoNo.Economy
{
    [System.Serializable]
    public class UpgradeableItemSetup : ScriptableObject
    {
        public string SaveKey;

        [Header("Settings")]
        public int DefaultLevel = -1;
        public int MaxLevel = 10;
        public float PriceBaseValue = 100;
        public float PriceMultiplier = 1.1f;

        public float PowerBaseValue = 100;
        public float PowerIncreaseValue = 100;
        public bool IsPowerExponential;
        /// <summary>
        /// Thresholds read in list order by UpgradeableItem; the index of the first one above
        /// CurrentLevel + 1 sets how often the linear power step doubles.
        /// </summary>
        public List<int> PowerMultiplierLevels;

        public List<BlockUpgradeDetails> BlockUpgradeDetails;

        public string TextFormat = "{0}";
    }

    [System.Serializable]
    public class BlockUpgradeDetails
    {
        public int BlockObjectLevel;

        public int RequiredUserLevel;
    }

    [System.Serializable]
    public class EconomyDetail
    {
        public float BaseValue;
        public double Multiplier;
    }
}
