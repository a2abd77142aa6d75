using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Message hub: listeners register methods under a message name, and a push calls each of them.
/// </summary>
public class EventManager
{
    private static Dictionary<string, List<KeyValuePair<object, MethodInfo>>> eventDic = new Dictionary<string, List<KeyValuePair<object, MethodInfo>>>();

    public static void AddEvent(string messageName, object listener, MethodInfo method)
    {
        if (!eventDic.ContainsKey(messageName))
        {
            eventDic.Add(messageName, new List<KeyValuePair<object, MethodInfo>>());
        }
        eventDic[messageName].Add(new KeyValuePair<object, MethodInfo>(listener, method));
    }

    /// <summary>
    /// Removes every method the listener registered under the message.
    /// </summary>
    public static void RemoveEvent(string messageName, object listener)
    {
        if (eventDic.ContainsKey(messageName))
        {
            eventDic[messageName].RemoveAll(pair => pair.Key == listener);
        }
    }

    /// <summary>
    /// Listeners added or removed while pushing take effect from the next push.
    /// </summary>
    public static void PushEvent(string messageName, object[] args)
    {
        if (!eventDic.ContainsKey(messageName))
        {
            return;
        }
        foreach (KeyValuePair<object, MethodInfo> pair in eventDic[messageName].ToArray())
        {
            EventAttribute eventAttr = pair.Value.GetCustomAttribute<EventAttribute>();
            pair.Value.Invoke(pair.Key, eventAttr.data ? args : null);
        }
    }
}
