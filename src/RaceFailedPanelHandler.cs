/*
 * The panel shown when the player's car crashes in a multiplayer race. Appear pops it in with the
 * place the player held when the race ended for them (GameManager.FinalRaceResults). Retry reloads
 * the game scene.
 */
using GarnoNo;
using TMPro;
using UnityEngine;

public class RaceFailedPanelHandler : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI rankText;

    public void Appear()
    {
        gameObject.SetActive(true);

        int rank = GameManager.Instance.FinalRaceResults.IndexOf(RacingManager.Instance.PlayerCar);
        rankText.text = (rank + 1).GetOrderText();

        SoundManager.PlaySound(AudioTypes.GameEnd);
        transform.localScale = Vector3.zero;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.25f, "easetype", iTween.EaseType.easeOutBack));
    }

    public void RetryButtonPressed()
    {
        GameManager.RestartGame();
        SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, 2, "");
    }
}
