/// <summary>
/// Asks every hint on the board to stop, except those of the chain named here.
/// </summary>
[Event("STOP_ALL_HINT", true)]
public class StopAllHintData : BaseEventData
{
    public int parentHintIndex;
    public bool inChain;
    public int nextChildHintIndex;
}
