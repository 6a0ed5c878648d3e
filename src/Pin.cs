using System.Collections.Generic;
using GarnoNo;

public class Pin : RGMonoBehaviour
{
  /// <summary>
  /// The key is car index, and the value is the pinJoint object connected to a car of car index.
  /// </summary>
  private Dictionary<int, PinJoint> connectedPins;

  #region Unity

  private void Start()
  {
    connectedPins = new Dictionary<int, PinJoint>();
    Disable();
  }

  #endregion

  #region Public

  /// <summary>
  /// This function makes pin highlighted.
  /// </summary>
  public void Enable()
  {
    ChangeColor(UnityEngine.Color.white, iTween.EaseType.easeInSine);
  }

  /// <summary>
  /// This function makes pin dimmed.
  /// </summary>
  public void Disable()
  {
    ChangeColor(new ColorHSV(spriteRenderer.color) { v = 0.5f, s = 0.2f }, iTween.EaseType.easeOutSine);
  }

  public void RopeConnected()
  {
    iTween.StopByName(gameObject, "PinConnectionAnimation");
    gameObject.transform.localScale = UnityEngine.Vector3.one * 1.2f;
    iTween.ScaleTo(gameObject, iTween.Hash("name", "PinConnectionAnimation", "x", 1f, "y", 1f, "time", 1f, "easetype",
      iTween.EaseType.easeOutElastic));
  }

  #endregion

  /// <summary>
  /// This function changes the pinColor.
  /// </summary>
  /// <param name="color">the color it will change to.</param>
  private void ChangeColor(UnityEngine.Color color, iTween.EaseType easeType = iTween.EaseType.easeInSine)
  {
    iTween.StopByName(gameObject, "PinHighlightAnim");
    iTween.ValueTo(gameObject, iTween.Hash("name", "PinHighlightAnim", "from", spriteRenderer.color,
      "to", color, "time", 0.12f, "easetype", easeType, "onUpdate", "UpdateColor"));
  }

  private void UpdateColor(UnityEngine.Color newColor) { spriteRenderer.color = newColor; }

  public void AttachToJoint(int carIndex, UnityEngine.Rigidbody2D carBody)
  {
    if (connectedPins.ContainsKey(carIndex))
    {
      return;
    }

    var newJoint = MonoSingleton<ObjectPooler>.Instance.GetPooledObject<PinJoint>();
    newJoint.transform.SetParent(transform);
    newJoint.transform.localPosition = UnityEngine.Vector3.zero;
    newJoint.AttachToJoint(carBody);
    connectedPins[carIndex] = newJoint;
  }

  public void DetachFromJoint(int carIndex)
  {
    if (!connectedPins.ContainsKey(carIndex))
    {
      return;
    }

    var joint = connectedPins[carIndex];
    if (joint == null)
    {
      return;
    }

    joint.DetachFromJoint();
    connectedPins.Remove(carIndex);
  }
}
