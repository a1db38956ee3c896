using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// What a triggered event carries to its listeners.
/// </summary>
public class EventParam
{
    public object data;
    public object data2;
    public object data3;
}

/// <summary>
/// Named events: every listener registered under a name is called when that name is triggered.
/// </summary>
public static class EventManager
{
    static Dictionary<string, List<UnityAction<EventParam>>> listeners = new Dictionary<string, List<UnityAction<EventParam>>>();

    public static void RegisterListener(string eventName, UnityAction<EventParam> listener)
    {
        List<UnityAction<EventParam>> list;
        if (!listeners.TryGetValue(eventName, out list))
        {
            list = new List<UnityAction<EventParam>>();
            listeners.Add(eventName, list);
        }
        list.Add(listener);
    }

    public static void RemoveListener(string eventName, UnityAction<EventParam> listener)
    {
        List<UnityAction<EventParam>> list;
        if (listeners.TryGetValue(eventName, out list))
        {
            list.Remove(listener);
        }
    }

    public static void TriggerEvent(string eventName, object data, object data2)
    {
        TriggerEvent(eventName, data, data2, null);
    }

    public static void TriggerEvent(string eventName, object data, object data2, object data3)
    {
        List<UnityAction<EventParam>> list;
        if (!listeners.TryGetValue(eventName, out list))
            return;
        EventParam param = new EventParam();
        param.data = data;
        param.data2 = data2;
        param.data3 = data3;
        // A copy, since listeners may register or remove while the event runs; one removed
        // meanwhile is skipped.
        List<UnityAction<EventParam>> copy = new List<UnityAction<EventParam>>(list);
        for (int i = 0; i < copy.Count; i++)
        {
            if (list.Contains(copy[i]))
                copy[i].Invoke(param);
        }
    }
}
