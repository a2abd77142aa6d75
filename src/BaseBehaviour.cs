/*
 * Base MonoBehaviour that links attribute-tagged methods to EventManager. Start scans the concrete
 * type for methods carrying EventAttribute and registers each under its message name, and
 * OnDestroy removes those registrations. Subclasses that override Start or OnDestroy must call the
 * base version, or registration or cleanup is skipped.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using System;

public abstract class BaseBehaviour : MonoBehaviour
{
    /// <summary>
    /// Maps each message name to its handler, and ClearEvents reads only the keys.
    /// </summary>
    Dictionary<string, MethodInfo> eventDicInThis = new Dictionary<string, MethodInfo>();

    public virtual void Start()
    {
        LoadEvents();
    }

    public virtual void OnDestroy()
    {
        ClearEvents();
    }

    protected Vector2 GetTouchPos()
    {
        var pos = Vector2.zero;
        // With no touch this returns the zero vector, which is the same value as a touch at the
        // bottom-left corner.
        if (Input.touchCount > 0)
        {
            pos = Input.GetTouch(0).position;
        }

        return pos;
    }

    public void LoadEvents()
    {
        // find event listener method
        IEnumerable<MethodInfo> listenerMethods = GetMethodsWithAttribute(this.GetType(), typeof(EventAttribute));
        foreach (MethodInfo listenerMethod in listenerMethods)
        {
            // A method can carry several EventAttributes, and each one is registered.
            object[] listenerAttributes = listenerMethod.GetCustomAttributes(typeof(EventAttribute), false);
            foreach (object listenerAttr in listenerAttributes)
            {
                EventAttribute eventAttr = (EventAttribute)listenerAttr;

                EventManager.AddEvent(eventAttr.messageName, this, listenerMethod);
                // Two methods with the same message name both reach EventManager, but the
                // dictionary keeps only the later one.
                eventDicInThis[eventAttr.messageName] = listenerMethod;
            }
        }
    }


    public void ClearEvents()
    {
        foreach (KeyValuePair<string, MethodInfo > pair in eventDicInThis)
        {
            // RemoveEvent is called once per distinct message name.
            EventManager.RemoveEvent(pair.Key, this);
        }
    }


    IEnumerable<MethodInfo> GetMethodsWithAttribute(Type classType, Type attributeType)
    {
        // GetMethods without binding flags returns only public methods, including inherited ones.
        return classType.GetMethods()
                .Where(methodInfo => methodInfo.GetCustomAttributes(attributeType, true).Length > 0);
    }

    IEnumerable<MemberInfo> GetMembersWithAttribute(Type classType, Type attributeType)
    {
        return classType.GetMembers()
                .Where(memberInfo => memberInfo.GetCustomAttributes(attributeType, true).Length > 0);
    }

    public void PushEvent(BaseEventData eventData)
    {
        EventManager.PushEvent(eventData.messageName, new object[] { eventData} );
    }
}
