/*
 * A score label that shows "0.0 m" at start and is replaced through SetText.
 */
using UnityEngine;
using GarnoNo;
using TMPro;

public class ScoreText : RGMonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI meshPro;
    void Start()
    {
        SetText("0.0 m");
    }

    public void SetText(string text)
    {
         meshPro.SetText( text );
    }
}
