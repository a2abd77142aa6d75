/// <summary>
/// Sent when the board goes back to setup, so goals and their counters start over.
/// </summary>
[Event("LEVEL_RESTART", true)]
public class ResetTargetData : BaseEventData
{
}
