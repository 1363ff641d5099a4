using System;
using System.Collections.Generic;

/// <summary>
/// Runs work handed over from other threads on the main thread. Obf_wad makes it ready; queued
/// actions run at the next Update.
/// </summary>
public static class Loom
{
    private static readonly List<Action> s_kQueue = new List<Action>();
    private static bool s_bInit;

    public static void Obf_wad()
    {
        s_bInit = true;
    }

    public static void QueueOnMainThread(Action action)
    {
        lock (s_kQueue)
            s_kQueue.Add(action);
    }

    public static void Update()
    {
        if (!s_bInit)
            return;
        Action[] actions;
        lock (s_kQueue)
        {
            actions = s_kQueue.ToArray();
            s_kQueue.Clear();
        }
        foreach (Action action in actions)
            action();
    }
}
