/// <summary>
/// Pairs a target type with whether that target has been completed.
/// </summary>
public class GameTarget
{
    public TargetType type;
    public bool completed;
}
