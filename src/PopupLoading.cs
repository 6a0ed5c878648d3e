using UnityEngine;
using UnityEngine.UI;
using GarnoNo;
using GarnoNo.Popup;

public class PopupLoading : PopupBase
{
  void Start()
  {
  }

  // Update is called once per frame
  void Update()
  {
  }
}
