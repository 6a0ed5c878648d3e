/*
 * Freezes game time while the game is reported hidden and restores normal speed when it is shown
 * again.
 */
using UnityEngine;

/// <summary>
/// Facebook API manager
/// </summary>
public class FacebookManager : MonoBehaviour
{
    private void Awake()
    {

    }

    private void InitCallback()
    {

    }

    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

}
