/*
 * Once at Start, moves this element down by the configured offset from the game settings when
 * Helper.IsIPhoneX is true, adding to its laid-out position.
 */
using GarnoNo;
using UnityEngine;

#pragma warning disable CS0618
public class UIIPhoneXHandler : RGMonoBehaviour
{
#region --> MonoBehaviour methods...
    
	// Use this for initialization
	void Start ()
	{
	    if (Helper.IsIPhoneX)
	    {
	        rectTransform.anchoredPosition += Vector2.down * GarnoNo.MonoSingleton<GameManager>.Instance.GameSettings.IPhoneXUIPositionOffset;
	    }
	}
#endregion --> MonoBehaviour methods...
}
