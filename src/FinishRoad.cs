/*
 * The last piece of a multiplayer race. Every car that enters it is stopped (Car.StopCar), and the
 * player's stop ends the race.
 */
public class FinishRoad : RoadStraight
{
    public override RoadTypes GetRoadType()
    {
        return RoadTypes.Finish;
    }

    protected override void OnCarEntered(Car car)
    {
        base.OnCarEntered(car);
        car.StopCar();
    }
}
