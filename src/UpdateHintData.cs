/// <summary>
/// Sent whenever the stored hint count changes.
/// </summary>
[Event("UPDATE_HINT", true)]
public class UpdateHintData : BaseEventData
{
}
