using System;
using System.Collections.Generic;

/// <summary>
/// The argument a global event hands to its handlers.
/// </summary>
public class GlobalEventArgBase
{
    public int EventId;
}

/// <summary>
/// What RegisterEvent gives back, to unregister the handler with.
/// </summary>
public interface IEventHandler
{
}

/// <summary>
/// Global events by number: handlers register for an event, and dispatching it calls them in the
/// order they registered.
/// </summary>
public static class GlobalEventManager
{
    private class Handler : IEventHandler
    {
        public Action<GlobalEventArgBase> Callback;
    }

    private static readonly Dictionary<int, List<Handler>> s_handlers = new Dictionary<int, List<Handler>>();

    public static IEventHandler RegisterEvent(int eventId, Action<GlobalEventArgBase> callback)
    {
        if (!s_handlers.TryGetValue(eventId, out List<Handler> list))
        {
            list = new List<Handler>();
            s_handlers[eventId] = list;
        }
        var handler = new Handler { Callback = callback };
        list.Add(handler);
        return handler;
    }

    /// <summary>
    /// Removes the handler and clears the caller's reference to it.
    /// </summary>
    public static void UnregisterEvent(int eventId, ref IEventHandler handler)
    {
        if (handler is Handler h && s_handlers.TryGetValue(eventId, out List<Handler> list))
            list.Remove(h);
        handler = null;
    }

    public static void DispatchEvent(int eventId)
    {
        if (!s_handlers.TryGetValue(eventId, out List<Handler> list))
            return;
        var arg = new GlobalEventArgBase { EventId = eventId };
        // A handler that registers or unregisters while the event runs changes the next dispatch.
        foreach (Handler h in list.ToArray())
            h.Callback?.Invoke(arg);
    }
}
