/*
 * The line across the road where the player's best score was reached. A road piece places it
 * (RoadObject.ShowHighScoreLine); RacingManager hides it when that piece goes back to the pool.
 */
using UnityEngine;

namespace GarnoNo.ObstacleSystem
{
    public class HighScoreLine : MonoBehaviour
    {
        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
