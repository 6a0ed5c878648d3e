/*
 * One of the menu's side buttons. Show and Hide scale it in and out after a delay, so the menu can
 * ripple its buttons; the notification badge calls the player to it; DisableButton switches it
 * off for good (e.g. the no-ads button once VIP is active).
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonItem : MonoBehaviour
{
    [SerializeField]
    private Button button;
    [SerializeField]
    private GameObject notification;

    public void Show(float delay, float time)
    {
        iTween.Stop(gameObject);
        transform.localScale = Vector3.zero;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", time, "delay", delay, "easetype", iTween.EaseType.easeOutBack));
    }

    public void Hide(float delay, float time)
    {
        iTween.Stop(gameObject);
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", time, "delay", delay, "easetype", iTween.EaseType.easeInBack));
    }

    public void ShowNotification()
    {
        notification.SetActive(true);
    }

    public void HideNotification()
    {
        notification.SetActive(false);
    }

    public void DisableButton()
    {
        button.interactable = false;
        HideNotification();
    }
}
