/*
 * Fades the start menu out when the start button calls StartGame. Hide flags the start animation
 * on the GameManager, closes the menu buttons and shows the start line. It then fades the canvas
 * group over half a second, deactivates the menu and starts the game.
 */
using GarnoNo;
using UnityEngine;

#pragma warning disable CS0618
public class StartMenu :  RGMonoBehaviour 
{
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private MenuButtons menuButton;
    [SerializeField] private StartLine startLine;

    private bool isAnimating;

    private void Start()
    {
        isAnimating = false;
    }

    public void Hide()
    {
        // isAnimating is set only here and cleared only in Start, so any later call on this
        // instance is ignored.
        if (isAnimating) return;

        GameManager.Instance.IsStartAnimationPlaying = true;
        isAnimating = true;

        menuButton.Close();

        startLine.ShowElements();

        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.5f, "easetype", iTween.EaseType.linear, "onUpdate", "OnAlphaUpdate",
            "oncomplete", "OnCloseCompleted"));
    }

    public void Update()
    {
        if (isAnimating)
        {
            return;
        }
    }

    /// <summary>
    /// Этот метод вызывается из кнопки
    /// </summary>
    public void StartGame()
    {
        Hide();
    }

    void OnAlphaUpdate(float value)
    {
        canvasGroup.alpha = value;
    }

    void OnCloseCompleted()
    {
        gameObject.SetActive(false);
        
        GameManager.Instance.StartGame();
        
    }
}
