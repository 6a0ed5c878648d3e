/*
 * Holds the number of plays to wait before the review request may be shown; GameManager sets it
 * from GameSettings.PlayCountToShowReview. Kept in PlayerPrefs so it lasts across runs.
 */
using UnityEngine;

namespace GarnoNo.Rating
{
    public static class ReviewManager
    {
        private static readonly string WaitCountKey = "ReviewPopupWaitCount";

        public static int ReviewPopupWaitCount
        {
            get { return PlayerPrefs.GetInt(WaitCountKey, 0); }
            set { PlayerPrefs.SetInt(WaitCountKey, value); }
        }
    }
}
