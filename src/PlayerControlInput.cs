/*
 * Player-owned input that flings while the screen is touched.
 */
using GarnoNo;

public class PlayerControlInput : BaseControlInput
{
  public override bool IsPlayer => true;

  public override void Drive(Car car)
  {
    IsFlinging = InputManager.ScreenTouching;
  }
}
