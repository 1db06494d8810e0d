using System.Collections.Generic;

/// <summary>
/// Typed listeners; queued events are delivered in Update, oldest first, to the listeners of their
/// exact type. Events queued while delivering wait for the next Update.
/// </summary>
public class EventManager : Singleton<EventManager>
{
    public delegate void EventDelegate<T>(T e) where T : GEvent;

    private Dictionary<System.Type, List<System.Delegate>> _listeners = new Dictionary<System.Type, List<System.Delegate>>();
    private Dictionary<System.Delegate, System.Action<GEvent>> _invokers = new Dictionary<System.Delegate, System.Action<GEvent>>();
    private Queue<GEvent> _queue = new Queue<GEvent>();

    public void AddListener<T>(EventDelegate<T> handler) where T : GEvent
    {
        if (!_listeners.ContainsKey(typeof(T)))
        {
            _listeners[typeof(T)] = new List<System.Delegate>();
        }
        if (!_listeners[typeof(T)].Contains(handler))
        {
            _listeners[typeof(T)].Add(handler);
            _invokers[handler] = e => handler((T)e);
        }
    }

    public void RemoveListener<T>(EventDelegate<T> handler) where T : GEvent
    {
        if (_listeners.ContainsKey(typeof(T)))
        {
            _listeners[typeof(T)].Remove(handler);
        }
    }

    public void QueueEvent(GEvent e)
    {
        _queue.Enqueue(e);
    }

    void Update ()
    {
        int count = _queue.Count;
        for (int i = 0; i < count; i++)
        {
            GEvent e = _queue.Dequeue();
            List<System.Delegate> listeners;
            if (!_listeners.TryGetValue(e.GetType(), out listeners))
            {
                continue;
            }
            // A copy, so listeners added or removed during delivery do not break the loop; a
            // listener removed meanwhile is skipped.
            foreach (System.Delegate handler in listeners.ToArray())
            {
                if (listeners.Contains(handler))
                {
                    _invokers[handler](e);
                }
            }
        }
    }
}
