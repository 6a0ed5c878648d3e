/// <summary>
/// Counts one for each reported event and ignores the value passed in.
/// </summary>
public class EventAmountMission : BaseMission
{
    public override void EnterValue(int value)
    {
        CurrentValue++;
    }
}
