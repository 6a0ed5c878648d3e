/*
 * Gives the neon car neon sprites, a rope tint and a dust colour for its normal and perfect
 * states, and keeps the neon pulsing. SetNormalCar and SetPerfectCar swap the top and bottom
 * sprites and share one colour between rope and dust before calling Car's version. A looping tween
 * started in Start drives OnNeonUpdate for the car's whole life.
 */
using GarnoNo;
using UnityEngine;

public class NeonCar : Car
{
  #region Fields

  [SerializeField]
  private SpriteRenderer neonTop;

  [SerializeField]
  private SpriteRenderer neonBot;

  [SerializeField]
  private Sprite normalNeonTop;

  [SerializeField]
  private Sprite normalNeonBot;

  [SerializeField]
  private Sprite perfectNeonTop;

  [SerializeField]
  private Sprite perfectNeonBot;

  [SerializeField]
  private SpriteRenderer ropeSpriteRenderer;

  [SerializeField]
  private Color normalRopeColor;

  [SerializeField]
  private Color perfectRopeColor;

  #endregion

  public override CarTypes CarType => CarTypes.NeonCar;

  #region Public

  public override void SetNormalCar()
  {
    neonBot.sprite = normalNeonBot;
    neonTop.sprite = normalNeonTop;
    ropeSpriteRenderer.color = normalRopeColor;
    var dustMod = dustParticle.main;
    dustMod.startColor = normalRopeColor;
    base.SetNormalCar();
  }

  public override void SetPerfectCar()
  {
    neonBot.sprite = perfectNeonBot;
    neonTop.sprite = perfectNeonTop;
    ropeSpriteRenderer.color = perfectRopeColor;
    var dustMod = dustParticle.main;
    dustMod.startColor = perfectRopeColor;
    base.SetPerfectCar();
  }

  #endregion

  #region Unity

  private void Start()
  {
    // Alpha swings from 1 down to 0.3 over 2 seconds and back, forever; iTween calls OnNeonUpdate
    // by name with each value.
    iTween.ValueTo(gameObject, iTween.Hash(
      "from", 1f, "to", 0.3f, "time", 2f,
      "looptype", iTween.LoopType.pingPong, "easetype",
      iTween.EaseType.easeInOutSine, "onupdate", "OnNeonUpdate"));
  }

  #endregion

  private void OnNeonUpdate(float val)
  {
    // Both renderers take the top's RGB with the new alpha, so the bottom's own tint is replaced.
    neonBot.color = neonTop.color = neonTop.color.ChangeAlpha(val);
  }

  public override void ChangeSortingLayerOfCar(string sortingLayer)
  {
    neonBot.sortingLayerName = sortingLayer;
    neonTop.sortingLayerName = sortingLayer;
    base.ChangeSortingLayerOfCar(sortingLayer);
  }
}
