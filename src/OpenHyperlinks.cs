using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// This class could probably be set to use any text component, just replace TextMeshPro with
/// the appropriate component and namespace. Then attach to some text UI objects
/// </summary>
[RequireComponent(typeof(TextMeshProUGUI))]
public class OpenHyperlinks : MonoBehaviour, IPointerClickHandler
{
  private TextMeshProUGUI textMeshPro;

  /// <summary>
  /// Used to determine in screen space overlay mode or not
  /// </summary>
  private Canvas canvas;

  private Camera camera;

  private void Start()
  {
    textMeshPro = gameObject.GetComponent<TextMeshProUGUI>();
    canvas = gameObject.GetComponentInParent<Canvas>();
    if (canvas.renderMode == RenderMode.ScreenSpaceOverlay)
    {
      this.camera = null;
    }
    else
    {
      this.camera = canvas.worldCamera;
    }
  }

  public void OnPointerClick(PointerEventData eventData)
  {
    int linkIndex = TMP_TextUtilities.FindIntersectingLink(textMeshPro, Input.mousePosition, camera);
    if (linkIndex != -1)
    {
      // was a link clicked?
      TMP_LinkInfo linkInfo = textMeshPro.textInfo.linkInfo[linkIndex];

      // the link id selects which page is opened
      string linkId = linkInfo.GetLinkID();
      switch (linkId)
      {
        case "id_1":
          InAppBrowser.OpenURL("http://publisher.example/terms/subscriptionsd.html", new InAppBrowser.DisplayOptions { pageTitle = "Sling Drift" });
          return;
        case "id_2":
          InAppBrowser.OpenURL("http://publisher.example/terms/privacypolicy.html", new InAppBrowser.DisplayOptions { pageTitle = "Sling Drift" });
          return;
      }
    }
  }
}
