/*
 * Shows one car in the car market and bobs it up and down forever. Setup picks the sprite and
 * image variant and the aura for the car type, then starts HandleAnimation. That coroutine moves
 * the chosen image between its resting position and a configured height, following a settings
 * curve. Awake must run first because it records the resting position that the motion is based on.
 */
using System.Collections;
using UnityEngine;
using GarnoNo;
using UnityEngine.UI;
using GarnoNo.Popup;
using TMPro;

public class MenuCarAnimationHandler : RGMonoBehaviour
{
    [SerializeField]
    private Image carImage;
    [SerializeField]
    private Image carShadow;
    [SerializeField]
    private Image neonCarImage;
    [SerializeField]
    private SpriteRenderer rainbowCarImage;

    [SerializeField]
    private ParticleSystem lightningAura;
    [SerializeField]
    private ParticleSystem pinkAura;
    [SerializeField]
    private ParticleSystem retroAura;
    [SerializeField]
    private ParticleSystem neonAura;



    /// <summary>
    /// Read from carImage in Awake and also used as the base for the neon and rainbow images, so
    /// all three are expected to share one anchored position.
    /// </summary>
    private Vector2 initialCarPosition;

    public CarSetup itemDetail { get; set; }
    private void Awake()
    {
        initialCarPosition = carImage.rectTransform.anchoredPosition;
    }


    public void Setup(CarSetup setup, float phasing)
    {
        itemDetail = setup;
        carImage.sprite = itemDetail.Image;
        carShadow.sprite = itemDetail.Image;

        StartCoroutine(HandleAnimation(phasing));

        lightningAura.gameObject.SetActive(false);
        pinkAura.gameObject.SetActive(false);
        retroAura.gameObject.SetActive(false);
        neonAura.gameObject.SetActive(false);

        // Rainbow and neon cars use their own image objects, so the standard image is shown only
        // for every other type.
        carImage.gameObject.SetActive(itemDetail.Type != CarTypes.RainbowCar && itemDetail.Type != CarTypes.NeonCar);
        rainbowCarImage.gameObject.SetActive(itemDetail.Type == CarTypes.RainbowCar);
        neonCarImage.gameObject.SetActive(itemDetail.Type == CarTypes.NeonCar);

        // Only four types have an aura; every other type keeps all auras off from the lines above.
        switch (itemDetail.Type)
        {
            case CarTypes.LightningCar:
                lightningAura.gameObject.SetActive(true);
                break;
            case CarTypes.PinkCar:
                pinkAura.gameObject.SetActive(true);
                break;
            case CarTypes.RetroCar:
                retroAura.gameObject.SetActive(true);
                break;
            case CarTypes.NeonCar:
                neonAura.gameObject.SetActive(true);
                break;
        }

    }
    public IEnumerator HandleAnimation(float phasing = 0)
    {
        // Phasing is wrapped into [0,1) and sets the starting point of the cycle, so cars in a
        // list do not move in step. Phasing 1.25 gives 0.25, and with an animation time of 2 the
        // timer starts at 0.5.
        phasing = Mathf.Repeat(phasing, 1);
        var animationTime = MonoSingleton<GameManager>.Instance.GameSettings.CarMarketAnimationTime;
        var timer = Mathf.Lerp(0, animationTime, phasing);
        var curve = MonoSingleton<GameManager>.Instance.GameSettings.CarMarketAnimation;
        RectTransform rt;
        switch (itemDetail.Type)
        {
            case CarTypes.NeonCar:
                rt = neonCarImage.rectTransform;
                break;
            case CarTypes.RainbowCar:
                rt = rainbowCarImage.GetComponent<RectTransform>();
                break;
            default:
                rt = carImage.rectTransform;
                break;
        }
        var maxAnimPos = initialCarPosition + Vector2.up * MonoSingleton<GameManager>.Instance.GameSettings.MaxCarAnimationHeight;
        var minAnimPos = initialCarPosition;
        while (true)
        {
            timer += TimeManager.DeltaTime;
            // Wrapping keeps the timer in [0, animationTime), so percentage loops from 0 to 1. The
            // curve's output is the blend between the resting and the raised position.
            timer = Mathf.Repeat(timer, animationTime);
            var percentage = timer / animationTime;
            var factor = curve.Evaluate(percentage);
            rt.anchoredPosition = Vector2.Lerp(minAnimPos, maxAnimPos, factor);
            yield return null;
        }
    }
}
