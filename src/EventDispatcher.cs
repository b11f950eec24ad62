/*
 * Keeps one shared map from event name to an EventListener, created on first subscription and
 * never removed, even when it has no handlers left. Dispatch looks up the event's name and hands
 * the event to that listener's Excute; a name with no listener is silently dropped. qy.Event only
 * forwards to the global Event so both names build the same object.
 */
using System.Collections.Generic;

/// <summary>
/// 事件派发: one EventListener per event name (see EventType for the names).
/// </summary>
public class EventDispatcher
{
    private static EventDispatcher _instance;
    public static EventDispatcher Instace
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EventDispatcher();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Keys use the default ordinal string comparison, so names differing only in case are separate
    /// events.
    /// </summary>
    private Dictionary<string, EventListener> listeners = new Dictionary<string, EventListener>();

    //添加监听
    public void addEventListener(string eventType, EventListener.EventListenerDelegate handler)
    {
        if (!listeners.ContainsKey(eventType))
        {
            listeners[eventType] = new EventListener();
        }
        // Adding the same handler twice makes it run twice per dispatch.
        listeners[eventType].OnEvent += handler;
    }

    //移除监听
    public void removeEventListener(string eventType, EventListener.EventListenerDelegate handler)
    {
        EventListener listener;
        if (listeners.TryGetValue(eventType, out listener))
        {
            // Removing from an unknown name, or a handler never added, does nothing.
            listener.OnEvent -= handler;
        }
    }

    //派发事件
    public void dispatchEvent(Event evt)
    {
        EventListener listener;
        if (listeners.TryGetValue(evt.eventType, out listener))
        {
            listener.Excute(evt);
        }
    }
}

namespace qy
{
    /// <summary>
    /// The same event under the name NetControl uses.
    /// </summary>
    public class Event : global::Event
    {
        /// <summary>
        /// Passes both arguments unchanged; eventParams defaults to null.
        /// </summary>
        public Event(string eventType, object eventParams = null) : base(eventType, eventParams) { }
    }
}
