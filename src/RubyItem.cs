/*
 * A collectible ruby taken from a pool. When a collider tagged Car touches it, it plays a light
 * haptic and is collected. The Collect trigger starts its animation, and the exit from that
 * animator state deactivates the item through RubyCollectAnimation.
 */
using UnityEngine;
using TMPro;
using GarnoNo;
using GarnoNo.Haptic;

public class RubyItem : PoolableObject
{
    [SerializeField]
    private TextMeshPro collectedAmount;
    void Awake()
    {
    }

    public override void Init()
    {
        // A pooled ruby may still hold the trigger from its last use; clearing it stops the
        // collect animation from replaying when the ruby is reused.
        animator.ResetTrigger("Collect");
    }

    public override void CleanUp()
    {

    }

    public void RubyCollected()
    {
        int value = 1;
        // The two doublings stack: the value is 1 normally, 2 in fever mode or with a
        // subscription, and 4 with both.
        value *= RacingManager.Instance.IsFeverMode ? 2 : 1;
        value *= PurchaseManager.Instance.IsSubActive ? 2 : 1;
        collectedAmount.text = string.Format("+{0}", value);
        animator.SetTrigger("Collect");

        // The same value is reported to missions and added to the currency.
        MissionsManager.Instance.EventReport(MissionsType.RubiesCollected, value);
        SoundManager.PlaySound(AudioTypes.RubyCollect);
        GameManager.Instance.IncreaseCurrency(value);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Car"))
        {
            RubyHapticManager.Haptic(HapticTypes.LightImpact);
            RubyCollected();
        }
    }
}
