/*
 * Shows the restart prompt and slides it in. It moves quickly to local x -100 while growing to
 * full height, then drifts slowly to x 8 over two seconds and stays there.
 */
using GarnoNo;
using TMPro;
using UnityEngine;

#pragma warning disable CS0618
public class TapToRestart : RGMonoBehaviour
{
    [SerializeField] private TextMeshProUGUI restartText;

    [SerializeField] private iTween.EaseType appearEase;
    [SerializeField] private iTween.EaseType showEase;
    [SerializeField] private iTween.EaseType hideEase;

    void Update()
    {
        // Pressing T on a keyboard shows the prompt directly.
        if (Input.GetKeyDown(KeyCode.T))
        {
            CommentThrow();
        }
    }

    public void CommentThrow()
    {
        restartText.gameObject.SetActive(true);

        CommentAnimation();
    }

    void CommentAnimation()
    {
        iTween.MoveTo(gameObject, iTween.Hash("name", "Appear", "time", 0.25f, "easeType", appearEase, "x", -100f, "islocal", true,
                "oncomplete", "OnAppearComplete"));

        // Runs alongside the move and also lasts 0.25 seconds, but only the move's completion
        // starts the drift.
        iTween.ScaleTo(gameObject, iTween.Hash("name", "AppearS", "time", 0.25f, "easeType", appearEase, "y", 1f, "islocal", true));
    }

    void OnAppearComplete()
    {
        iTween.MoveTo(gameObject, iTween.Hash("name", "Show", "time", 2f, "easeType", showEase, "x", 8f, "islocal", true));
    }
}
