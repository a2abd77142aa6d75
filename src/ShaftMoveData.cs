/// <summary>
/// Sent every frame while a shaft is selected, so the others refresh their highlight.
/// </summary>
[Event("SHAFT_MOVE", true)]
public class ShaftMoveData : BaseEventData
{
    public ShaftController shaft;
}
