/// <summary>
/// A goal reached; targetType holds a TargetType number.
/// </summary>
[Event("COMPLETE_TARGET", true)]
public class CompleteTargetData : BaseEventData
{
    public int targetType;
}
