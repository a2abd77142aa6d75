/// <summary>
/// A shaft picked (click true) or let go (click false).
/// </summary>
[Event("SHAFT_CLICK", true)]
public class ShaftClickData : BaseEventData
{
    public ShaftController shaft;
    public bool click;
}
