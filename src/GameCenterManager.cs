/*
 * Holds the leaderboard ids for both platforms and a login flag. Init calls AuthenticateUser, and
 * public methods are provided for posting a score and opening the leaderboard.
 */
using GarnoNo;
using UnityEngine;

/// <summary>
/// Holds the leaderboard ids and the login state for leaderboards.
/// </summary>
public class GameCenterManager : MonoSingleton<GameCenterManager>
{
    public string LeaderboardIdIOS = "YOUR_IOS_LEADERBOARD_ID";
    public string LeaderboardIdAndroid = "YOUR_ANDROID_LEADERBOARD_ID";
    public bool IsLoginSuccessful { get; set; }

    private string leaderboardId
    {
        get
        {
            // Always returns the Android id, whatever the platform.
            return LeaderboardIdAndroid;
        }
    }

    public override void Init()
    {
        AuthenticateUser();
    }

    /// <summary>
    /// Authenticates the user.
    /// </summary>
    private void AuthenticateUser()
    {

    }

    public void PostScoreOnLeaderBoard(int myScore)
    {
    }

    public void ShowLeaderboard()
    {
    }
}
