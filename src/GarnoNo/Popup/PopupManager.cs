/*
 * Shows popups on its canvas: Show runs the popup's OnPreInit, parents and activates it, then
 * opens it at once (openImmediately) or with a scale-in after the delay. The dimmed background
 * stays on while an open popup asks for it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GarnoNo.Popup
{
    public class PopupManager : MonoSingleton<PopupManager>
    {
        [SerializeField]
        private GameObject background;

        private readonly List<PopupBase> openPopups = new List<PopupBase>();

        public void Show(PopupBase popup, float delay = 0, bool openImmediately = true)
        {
            popup.OnPreInit();
            popup.transform.SetParent(transform, false);
            popup.gameObject.SetActive(true);

            popup.OnClose += OnPopupClosed;
            openPopups.Add(popup);
            UpdateBackground();

            popup.Open(delay, openImmediately);
        }

        private void OnPopupClosed(PopupBase popup)
        {
            openPopups.Remove(popup);
            UpdateBackground();
        }

        private void UpdateBackground()
        {
            background.SetActive(openPopups.Any(p => p.ShowBackground));
        }
    }
}
