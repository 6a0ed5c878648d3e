/*
 * Loads scenes for the game and remembers whether the current scene is the first one loaded since
 * the app started (IsInitialLoad, cleared by DailyRewardsManager once it has used it). The object
 * lives for the whole run of the app (DontDestroyOnLoad); a copy made by a later scene load
 * removes itself.
 */
using GarnoNo;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CarLoadingManager : MonoSingleton<CarLoadingManager>
{
    public bool IsInitialLoad { get; set; } = true;

    private void Awake()
    {
        if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
