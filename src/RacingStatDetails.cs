/*
 * Where a car stands in a multiplayer race: the count of the road it last reached, which trigger
 * of that road (1 the road itself, 2 its index point) and when, in milliseconds. A car further
 * on, or the same distance reached earlier, ranks higher.
 */
public class RacingStatDetails
{
    public int RoadIndex;
    public int RoadTriggerCount;
    public float EnterTime;
}
