/*
 * The panel shown when the player's car crosses the finish of a multiplayer race. Appear pops it
 * in with the player's place and the finishing order from GameManager.FinalRaceResults; a win
 * raises the player's multiplayer rank (the AI cars get faster). Retry reloads the game scene.
 */
using System.Collections.Generic;
using GarnoNo;
using TMPro;
using UnityEngine;

public class RaceCompletedPanelHandler : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI rankText;
    [SerializeField]
    private List<TextMeshProUGUI> resultTexts;

    public void Appear()
    {
        gameObject.SetActive(true);

        var results = GameManager.Instance.FinalRaceResults;
        var player = RacingManager.Instance.PlayerCar;
        int rank = results.IndexOf(player);
        rankText.text = (rank + 1).GetOrderText();

        for (int i = 0; i < resultTexts.Count; i++)
        {
            resultTexts[i].text = i < results.Count
                ? (i + 1).GetOrderText() + "  " + (results[i] == player ? "YOU" : results[i].DriverName)
                : string.Empty;
        }

        if (rank == 0)
            CarUserDataManager.Instance.CurrentRank++;

        SoundManager.PlaySound(AudioTypes.HappySuccess);
        transform.localScale = Vector3.zero;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.25f, "easetype", iTween.EaseType.easeOutBack));
    }

    public void RetryButtonPressed()
    {
        GameManager.RestartGame();
        SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, 2, "");
    }
}
