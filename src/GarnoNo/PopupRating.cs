/*
 * OK runs the optional OnOkButtonPressed callback and then closes the popup; No Thanks only closes
 * it.
 */
using UnityEngine;
using UnityEngine.Events;
using GarnoNo.Popup;

namespace GarnoNo
{
    public class PopupRating : PopupBase
    {

        public void OnOkPressed()
        {
            if (OnOkButtonPressed != null) {
                OnOkButtonPressed();
            }
            Close();
        }

        public void OnNoThanksPressed()
        {
            Close();
        }


        public UnityAction OnOkButtonPressed;

    }
}
