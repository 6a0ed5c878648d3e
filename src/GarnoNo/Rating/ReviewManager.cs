/*
 * Holds the number of plays to wait before the review request may be shown; GameManager sets it
 * from GameSettings.PlayCountToShowReview at each start.
 */
namespace GarnoNo.Rating
{
    public static class ReviewManager
    {
        public static int ReviewPopupWaitCount { get; set; }
    }
}
