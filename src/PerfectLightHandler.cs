using TMPro;
using GarnoNo;
using UnityEngine;
using UnityEngine.UI;

public class PerfectLightHandler : RGMonoBehaviour
{
  /// <summary>
  /// The color we are going to use when lighting and dimming.
  /// </summary>
  private Color initialColor;

  private void Start()
  {
    initialColor = image.color;
  }

  /// <summary>
  /// This function make the target light up.
  /// </summary>
  public void Light()
  {
    iTween.ValueTo(gameObject, iTween.Hash("from", image.color,
      "to", Color.yellow, "time", 0.5f, "easetype", iTween.EaseType.easeOutCirc, "onupdate", "OnColorUpdate"));
  }

  /// <summary>
  /// This function make the target dim down.
  /// </summary>
  public void Dim()
  {
    iTween.ValueTo(gameObject, iTween.Hash("from", image.color,
      "to", initialColor, "time", 0.5f, "easetype", iTween.EaseType.easeOutCirc, "onupdate", "OnColorUpdate"));
  }

  private void OnColorUpdate(Color col)
  {
    image.color = col;
  }
}
