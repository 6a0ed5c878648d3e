/*
 * Loads scenes for the game and remembers whether the current scene is the first one loaded since
 * the app started (IsInitialLoad, cleared by DailyRewardsManager once it has used it). The object
 * lives for the whole run of the app (DontDestroyOnLoad); a copy made by a later scene load
 * removes itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CarLoadingManager : MonoBehaviour
{
    private static CarLoadingManager instance;
    public static CarLoadingManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<CarLoadingManager>();
            return instance;
        }
    }

    public bool IsInitialLoad { get; set; } = true;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LoadScene(string sceneName)
    {
        // Saves the player's data before the scene changes, as a phone may close the app at any time.
        PlayerPrefs.Save();
        SceneManager.LoadScene(sceneName);
    }
}
