/*
 * Shows a Good, Great or Perfect message after a throw by activating the matching text and running
 * a chained tween on the panel. The panel slides in to x -100 while growing, drifts to x 100 over
 * two seconds, then exits to x 640 while collapsing. At the end every text is hidden and the panel
 * jumps back to x -640 for the next call.
 */
using GarnoNo;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable CS0618
public class ThrowCommentHandler : MonoSingleton<ThrowCommentHandler>
{
    [SerializeField] private Text perfectText;
    [SerializeField] private Text greatText;
    [SerializeField] private Text goodText;

    [SerializeField] private iTween.EaseType appearEase;
    [SerializeField] private iTween.EaseType showEase;
    [SerializeField] private iTween.EaseType hideEase;

    void Awake()
    {
    }

    void Update()
    {
        // Keys L, K and J show Perfect, Great and Good directly from a keyboard.
        if (Input.GetKeyDown(KeyCode.L))
        {
            CommentThrow(ThrowComment.Perfect);
        }
        if (Input.GetKeyDown(KeyCode.K))
        {
            CommentThrow(ThrowComment.Great);
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            CommentThrow(ThrowComment.Good);
        }
    }

    public void CommentThrow(ThrowComment comment, string text = "")
    {
        switch (comment)
        {
            case ThrowComment.Good:
                goodText.gameObject.SetActive(true);
                CommentAnimation();

                // Only the Good case uses the custom text. An empty argument leaves the previous
                // text in place, so a replaced message stays until it is replaced again.
                if (text != string.Empty)
                {
                    goodText.text = text;
                }

                break;
            case ThrowComment.Great:
                greatText.gameObject.SetActive(true);
                CommentAnimation();
                break;
            case ThrowComment.Perfect:
                perfectText.gameObject.SetActive(true);

                CommentAnimation();
                break;
            default:
                // Values outside the enum show nothing.
                return;
        }
    }

    void CommentAnimation()
    {
        iTween.MoveTo(gameObject, iTween.Hash("name", "Appear", "time", 0.25f, "easeType", appearEase, "x", -100f, "islocal", true,
                "oncomplete", "OnAppearComplete"));

        iTween.ScaleTo(gameObject, iTween.Hash("name", "AppearS", "time", 0.25f, "easeType", appearEase, "y", 1f, "islocal", true));
    }

    void OnAppearComplete()
    {
        iTween.MoveTo(gameObject, iTween.Hash("name", "Show", "time", 2f, "easeType", showEase, "x", 100f, "islocal", true,
                "oncomplete", "OnShowComplete"));

    }

    void OnShowComplete()
    {
        iTween.MoveTo(gameObject, iTween.Hash("name", "Hide", "time", 0.25f, "easeType", hideEase, "x", 640f, "islocal", true,
                "oncomplete", "OnHideComplete"));

        iTween.ScaleTo(gameObject, iTween.Hash("name", "HideS", "time", 0.25f, "easeType", hideEase, "y", 0f, "islocal", true));
    }

    void OnHideComplete()
    {
        // All three texts are hidden, since overlapping calls can leave more than one of them
        // active.
        goodText.gameObject.SetActive(false);
        greatText.gameObject.SetActive(false);
        perfectText.gameObject.SetActive(false);

        var position = transform.localPosition;
        position.x = -640f;
        transform.localPosition = position;
    }
}
