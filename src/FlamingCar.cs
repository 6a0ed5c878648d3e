/// <summary>
/// Adds nothing to Car; it exists as a separate Car type.
/// </summary>
public class FlamingCar : Car
{

}
