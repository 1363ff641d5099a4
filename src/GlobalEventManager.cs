using System;
using System.Collections.Generic;

/// <summary>
/// The argument a global event hands to its handlers; each kind names the event it belongs to.
/// </summary>
public abstract class GlobalEventArgBase
{
    public abstract int Obf_a { get; }

    /// <summary>
    /// Fills the argument before it is dispatched; kinds without values take nothing.
    /// </summary>
    public virtual void Init<T, T2>(T arg1, T2 arg2)
    {
    }

    public virtual void Init<T>(T arg1)
    {
    }
}

/// <summary>
/// What RegisterEvent gives back, to unregister the handler with.
/// </summary>
public interface IEventHandler
{
}

/// <summary>
/// Global events by number: handlers register for an event, and dispatching it calls them in the
/// order they registered. Each event has one argument object of the kind SetTypeMapping names,
/// reused for every dispatch.
/// </summary>
public static class GlobalEventManager
{
    private class Handler : IEventHandler
    {
        public Action<GlobalEventArgBase> Callback;
        public bool Once;
    }

    private static Dictionary<int, List<Handler>> s_handlers = new Dictionary<int, List<Handler>>();
    private static Dictionary<int, Type> s_argTypes = new Dictionary<int, Type>();
    private static readonly Dictionary<int, GlobalEventArgBase> s_reuseArgs = new Dictionary<int, GlobalEventArgBase>();

    public static void Init(int capacity)
    {
        s_handlers = new Dictionary<int, List<Handler>>(capacity);
        s_argTypes = new Dictionary<int, Type>(capacity);
        s_reuseArgs.Clear();
    }

    /// <summary>
    /// Drops every handler and argument kind when the program ends.
    /// </summary>
    public static void UnInit()
    {
        s_handlers.Clear();
        s_argTypes.Clear();
        s_reuseArgs.Clear();
    }

    public static void SetTypeMapping(Dictionary<int, Type> mapping)
    {
        foreach (var pair in mapping)
            s_argTypes[pair.Key] = pair.Value;
    }

    /// <summary>
    /// The event's argument object, made on first use; null for an event with no argument kind.
    /// </summary>
    public static GlobalEventArgBase GetReuseArg(int eventId)
    {
        if (!s_reuseArgs.TryGetValue(eventId, out GlobalEventArgBase arg) && s_argTypes.TryGetValue(eventId, out Type type))
        {
            arg = (GlobalEventArgBase)Activator.CreateInstance(type);
            s_reuseArgs[eventId] = arg;
        }
        return arg;
    }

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
    /// As above; with bOnce the handler is dropped after its first call.
    /// </summary>
    public static IEventHandler RegisterEvent(int eventId, Action<GlobalEventArgBase> callback, bool bOnce)
    {
        var handler = (Handler)RegisterEvent(eventId, callback);
        handler.Once = bOnce;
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
        Dispatch(eventId, GetReuseArg(eventId));
    }

    public static void DispatchEvent(GlobalEventArgBase arg)
    {
        Dispatch(arg.Obf_a, arg);
    }

    private static void Dispatch(int eventId, GlobalEventArgBase arg)
    {
        if (!s_handlers.TryGetValue(eventId, out List<Handler> list))
            return;
        // A handler that registers or unregisters while the event runs changes the next dispatch.
        foreach (Handler h in list.ToArray())
        {
            if (h.Once)
                list.Remove(h);
            h.Callback?.Invoke(arg);
        }
    }
}
