using System;

/// <summary>
/// Base for every event payload; its message name comes from the [Event] on the payload's own
/// class.
/// </summary>
public abstract class BaseEventData
{
    public string messageName
    {
        get
        {
            EventAttribute eventAttr = (EventAttribute)Attribute.GetCustomAttribute(GetType(), typeof(EventAttribute));
            return eventAttr.messageName;
        }
    }
}
