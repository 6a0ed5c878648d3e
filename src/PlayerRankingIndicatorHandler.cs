/*
 * Fills a ranking badge with a car sprite and ordinal rank text, and shows it only from fourth
 * place down.
 */
using GarnoNo;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerRankingIndicatorHandler : RGMonoBehaviour
{
  #region Fields

  [SerializeField]
  private Image backgroundImage;

  [SerializeField]
  private Image carIcon;

  [SerializeField]
  private Image carShadow;

  [SerializeField]
  private TextMeshProUGUI rankingText;

  [SerializeField]
  private TextMeshProUGUI nameText;

  #endregion

  #region Public

  public void SetDetails(Sprite carSprite, int rank)
  {
    carIcon.sprite = carSprite;
    carShadow.sprite = carSprite;
    rankingText.text = (rank + 1).GetOrderText();
  }

  public void UpdateRanking(int rank)
  {
    // Rank is zero-based: rank 2 becomes 3 and hides the badge, rank 3 becomes 4 and shows it.
    if (rank + 1 < 4)
    {
      gameObject.SetActive(false);
      return;
    }
    else
    {
      gameObject.SetActive(true);
    }
    rankingText.text = (rank + 1).GetOrderText();
  }

  #endregion

  #region Private

  /// <summary>
  /// Names over eight characters keep their first five plus "...", so a nine-letter name becomes
  /// eight characters.
  /// </summary>
  private string ShortenName(string name)
  {
    if (name.ToCharArray().Length > 8)
    {
      name = string.Format("{0}{1}", name.Substring(0, 5), "...");
    }
    return name;
  }

  #endregion
}
