/*
 * Routes game events by type. AddListener files a listener under a GEventType, and SendEvent calls
 * each listener filed under that type in the order it was added, passing the data along and
 * ignoring what OnEvent returns.
 */
using System.Collections.Generic;

public enum GEventType
{
    PurchaseOk,
    PropertyChange
}

public class EventData
{
}

public class RechargeEventData : EventData
{
    public string identifier;
}

public interface IEventListener
{
    bool OnEvent(GEventType eventType, EventData eventData);
}

/// <summary>
/// Hands each event to the listeners added for its type.
/// </summary>
public static class EventManager
{
    private static Dictionary<GEventType, List<IEventListener>> mListeners = new Dictionary<GEventType, List<IEventListener>>();

    public static void AddListener(IEventListener listener, GEventType eventType)
    {
        if (!mListeners.ContainsKey(eventType))
        {
            mListeners[eventType] = new List<IEventListener>();
        }
        // A listener added twice is called twice per event.
        mListeners[eventType].Add(listener);
    }

    public static void SendEvent(GEventType eventType, EventData eventData)
    {
        if (mListeners.TryGetValue(eventType, out List<IEventListener> listeners))
        {
            // A copy is walked, so listeners added during dispatch hear only later events.
            foreach (IEventListener listener in listeners.ToArray())
            {
                listener.OnEvent(eventType, eventData);
            }
        }
    }
}
