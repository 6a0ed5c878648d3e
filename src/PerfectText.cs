/*
 * Shows a "perfect" label with the streak count: the text pops up to ScaleSize, then fades out.
 */
using GarnoNo;
using UnityEngine;
using UnityEngine.UI;

public class PerfectText : RGMonoBehaviour
{
  /// <summary>
  /// Variable that sets how big the text magnitude will get.
  /// </summary>
  public float ScaleSize = 1f;

  private Text _text;

  private Text text => _text != null ? _text : (_text = GetComponent<Text>());

  public void ShowRoutine()
  {
    // Displays PerfectStreak plus one, so a streak of 2 reads as 3.
    text.text = "完美 " + (MonoSingleton<RacingManager>.Instance.PlayerCar.PerfectStreak + 1);
    // Stopping running tweens lets a repeated call restart the pop and fade from the beginning.
    iTween.Stop(gameObject);
    transform.localScale = Vector3.zero;
    // A value of 0 maps to alpha 1, so the text starts fully visible.
    OnFadeUpdate(0f);
    iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one * ScaleSize, "time", 0.25f, "easetype",
      iTween.EaseType.easeOutBack, "oncomplete", "OnScaleComplete"));
  }

  private void OnScaleComplete()
  {
    iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.75f, "easetype", iTween.EaseType.easeInCirc,
      "onupdate", "OnFadeUpdate"));
  }

  private void OnFadeUpdate(float val)
  {
    // Reverses the tween value, so val 0.25 gives alpha 0.75 and val 1 hides the text.
    var alpha = Mathf.InverseLerp(1f, 0f, val);
    text.color = text.color.ChangeAlpha(alpha);
  }
}
