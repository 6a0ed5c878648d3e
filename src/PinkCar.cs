/// <summary>
/// A Car that only reports its type as PinkCar.
/// </summary>
public class PinkCar : Car
{
  public override CarTypes CarType => CarTypes.PinkCar;
}
