/*
 * A lightning variant of the rope: on attach it moves a lightning particle effect to the pin and,
 * for the player, starts the shock sound. Hiding stops that sound, and the fling sound is never
 * played.
 */
using UnityEngine;
using UnityEngine.UI;
using GarnoNo;

public class RopeLightning : Rope
{
    [SerializeField]
    private ParticleSystem pinLightning;
    public override void OnPinAttached()
    {
        if(IsPlayer)
            SoundManager.PlayLightningShock();
        pinLightning.transform.position = pinToConnect.transform.position;
        pinLightning.Play();
        base.OnPinAttached();
    }

    public override void Hide()
    {
        if(IsPlayer)
            SoundManager.StopLightningShock();
        base.Hide();
    }

    protected override void PlayRopeFling()
    {
    }
}
