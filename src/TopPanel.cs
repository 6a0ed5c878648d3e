/*
 * Drives the top progress bar. Setting CurrentPoint tweens the fill toward (current − start) /
 * (destination − start) of barWidth and moves the score marker with the end of the fill. The
 * high-score label shows whichever is larger, the score or the saved high score. LevelUp shifts
 * the range forward and tweens the bar colour.
 */
using GarnoNo;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// UI for new TopPanel

#pragma warning disable CS0618
public class TopPanel : RGMonoBehaviour
{
    [SerializeField] private Image barImage;
    [SerializeField] private RectTransform barRect;
    [SerializeField] private RectTransform currentPointBg;
    [SerializeField] private Image currentPointBgImage;
    [SerializeField] private TextMeshProUGUI currentPointText;

    [SerializeField] private RectTransform highscoreBg;
    [SerializeField] private TextMeshProUGUI highscoreText;

    [SerializeField] private TextMeshProUGUI totalCurrency;
    [SerializeField] private TextMeshProUGUI destinationText;
    [SerializeField] private TextMeshProUGUI startPointText;

    [SerializeField] private float barWidth;

    private int startPoint;
    private int destinationPoint;
    private int currentPoint;
    public int CurrentPoint
    {
        get { return currentPoint; }
        set
        {
            currentPoint = value;
            UpdateCurrentPointUI();
        }
    }

    void Start()
    {
        // Starts the range at 0..11; startPoint keeps its default of 0 until LevelUp.
        destinationPoint = 11;
        destinationText.text = destinationPoint.ToString();

        CurrentPoint = 0;

        startPointText.text = this.startPoint.ToString();

        UpdateTotalCurrency();
    }

    public void UpdateTotalCurrency()
    {
        totalCurrency.text = CarUserDataManager.Instance.Currency.ToString();
    }

    public void UpdateCurrentPointUI(float duration = 0.3f)
    {
        // With start 0, destination 11 and current 5 the fill is 5/11, about 0.45 of barWidth;
        // scores past the destination are capped at 1.
        float fillAmount = Mathf.Min(((currentPoint - startPoint) * 1f) / (destinationPoint - startPoint), 1f);
        float filledWidth = barWidth * fillAmount;

        AnimateBar(new Vector2(filledWidth, barRect.sizeDelta.y), duration);

        currentPointText.text = string.Format("{0}", CurrentPoint);

        var highScore = (int) CarUserDataManager.Instance.HighScore;

        if (currentPoint > highScore)
        {
            // if current > highscore -> set just current
            highscoreText.text = currentPoint.ToString();
        }
        else
        {
            // otherwise -> set highscore
            highscoreText.text = highScore.ToString();
        }
    }

    public void AnimateBar(Vector2 newSize, float duration)
    {
        // Stopping first makes a new target tween from the bar's current width instead of racing
        // an older size tween.
        iTween.Stop(gameObject);

        iTween.ValueTo(gameObject, iTween.Hash("from", barRect.sizeDelta, "to", newSize, "time", duration,
            "easetype", iTween.EaseType.easeInOutSine, "onUpdate", "OnSizeUpdate"));
    }

    /// <summary>
    /// The marker's x is width − barWidth/2, so it runs from −barWidth/2 on an empty bar to
    /// +barWidth/2 on a full one, and the score text follows it.
    /// </summary>
    void OnSizeUpdate(Vector2 value)
    {
        // update fill size
        barRect.sizeDelta = value;

        // update position points background
        currentPointBg.anchoredPosition = new Vector2(barRect.sizeDelta.x - (barWidth * 0.5f), currentPointBg.anchoredPosition.y);

        // update current point text pos
        currentPointText.rectTransform.anchoredPosition = new Vector2(currentPointBg.anchoredPosition.x, currentPointText.rectTransform.anchoredPosition.y);
    }

    public void LevelUp(Color newColor, int startPoint, int destinationPoint)
    {
        // A destination of 0 is replaced by 10000.
        if (destinationPoint == 0)
        {
            destinationPoint = 10000;
        }

        // Both ends are stored one higher: LevelUp(c, 10, 20) gives the range 11..21, where a
        // score of 15 fills 4/10 = 0.4 of the bar.
        this.startPoint = startPoint + 1;
        this.destinationPoint = destinationPoint + 1;

        UpdateCurrentPointUI(1.2f);

        ChangeColorOfBar(newColor);

        // update text
        startPointText.text = this.startPoint.ToString();
        destinationText.text = this.destinationPoint.ToString();
    }

    public void ChangeColorOfBar(Color newColor)
    {
        iTween.Stop(barImage.gameObject);

        // Runs on the bar image's object but sends its updates to OnColorUpdate here, which also
        // tints the score marker.
        iTween.ValueTo(barImage.gameObject, iTween.Hash("from", barImage.color, "to", newColor,
            "time", 1.2f, "easetype", iTween.EaseType.linear, "onUpdate", "OnColorUpdate", "onupdatetarget", gameObject));
    }

    public void OnColorUpdate(Color newColor)
    {
        barImage.color = newColor;

        currentPointBgImage.color = newColor;
    }

    public void UpdateHighscoreUI()
    {
        var highScore = (int) CarUserDataManager.Instance.HighScore;
        // Unlike the score fill, this is measured from zero rather than from startPoint: a high
        // score of 5 with destination 11 sits at about 0.45 of barWidth.
        float fillAmount = Mathf.Min(highScore * 1f / destinationPoint, 1f);
        float filledWidth = barWidth * (fillAmount);

        // update position points background
        highscoreBg.anchoredPosition = new Vector2(filledWidth - (barWidth * 0.5f), highscoreBg.anchoredPosition.y);

        // update highscore text pos
        highscoreText.rectTransform.anchoredPosition = new Vector2((filledWidth - (barWidth * 0.5f)) + 15f, highscoreText.rectTransform.anchoredPosition.y);

        highscoreText.text = string.Format("{0}", highScore);

        // Below a tenth of the bar the marker and text are hidden; from there on they show again.
        if (fillAmount < 0.1f)
        {
            highscoreBg.gameObject.SetActive(false);
            highscoreText.gameObject.SetActive(false);
        }
        else
        {
            highscoreBg.gameObject.SetActive(true);
            highscoreText.gameObject.SetActive(true);
        }
    }
}
