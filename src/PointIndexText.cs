/*
 * Shows a numbered label for a road point. Setting Index writes the number to the text. LightText
 * flashes the label to full opacity and enlarges it before tweening back. Reset stops the tween
 * and restores the scale captured in Awake.
 */
using GarnoNo;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PointIndexText : RGMonoBehaviour
{
  /// <summary>
  /// The Road Object running for this pointIndex.
  /// </summary>
  public RoadObject Road;

  #region Fields

  [SerializeField]
  private TextMeshPro text;

  private float initialAlpha;

  private Vector3 initialScale;

  private int index;

  public int Index
  {
    get { return index; }

    set
    {
      index = value;
      text.text = index.ToString();
    }
  }

  #endregion

  #region Unity

  /// <summary>
  /// Runs before any tween, so the stored scale is the prefab's resting scale.
  /// </summary>
  private void Awake()
  {
    initialAlpha = text.color.a;
    initialScale = transform.localScale;
  }

  #endregion

  #region Public

  /// <summary>
  /// This function resets the pointIndex.
  /// </summary>
  public void Reset()
  {
    // Only scale is restored; the colour keeps whatever LightText or SetColor left.
    iTween.Stop(gameObject);
    transform.localScale = initialScale;
  }

  public void SetColor(Color color)
  {
    text.color = color;
  }

  public Color GetColor()
  {
    return text.color;
  }

  /// <summary>
  /// This function lights up the pointIndex text.
  /// </summary>
  public void LightText()
  {
    iTween.Stop(gameObject);
    text.color = text.color.ChangeAlpha(1f);
    // A resting scale of 1 jumps to 1.25 and shrinks back to 1 over 0.25 seconds.
    transform.localScale = initialScale * 1.25f;
    iTween.ScaleTo(gameObject, iTween.Hash("x", initialScale.x, "y", initialScale.y, "time", 0.25f, "easetype", iTween.EaseType.easeInSine));
  }

  #endregion

  #region Private

  public void ChangeSortingLayer(string sortingLayer)
  {
    // Sets the layer on the text's renderer so the number draws with the rest of the road.
    text.renderer.sortingLayerName = sortingLayer;
  }

  #endregion
}
