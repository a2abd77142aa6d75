/// <summary>
/// POWER_MOVE event naming the machine that moved.
/// </summary>
[Event("POWER_MOVE", true)]
public class EventPowerMove : BaseEventData
{
    public BaseMachine machine;
}
