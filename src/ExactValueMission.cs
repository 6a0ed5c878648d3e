/// <summary>
/// Completes only when CurrentValue equals Target exactly, not when it is above it.
/// </summary>
public class ExactValueMission : BaseMission
{
    public override bool CompletionCheck()
    {
        return CurrentValue == Target;
    }
}
