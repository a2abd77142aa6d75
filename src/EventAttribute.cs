using System;

/// <summary>
/// Names the message a listener method receives, or the message an event-data class is pushed
/// under. With data set, the listener is called with the pushed event data as its argument.
/// </summary>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, Inherited = true)]
public class EventAttribute : Attribute
{
    public string messageName;
    public bool data;

    public EventAttribute(string messageName, bool data)
    {
        this.messageName = messageName;
        this.data = data;
    }
}
