// Stand-in for the in-house engine's object pool (HappyEngine.Base.HObjectPool, IPool): Pop
// reuses a pushed object (revived) or makes a new one; Push disposes it and keeps it.
using System;
using System.Collections.Generic;

namespace HappyEngine.Base
{
    public interface IPool
    {
        // Called when a pooled object is handed out again.
        void Revive();
    }

    public static class HObjectPool<T> where T : class, new()
    {
        static readonly Stack<T> s_Free = new Stack<T>();

        public static T Pop()
        {
            if (s_Free.Count == 0)
                return new T();
            T item = s_Free.Pop();
            (item as IPool)?.Revive();
            return item;
        }

        public static void Push(T item)
        {
            if (item == null)
                return;
            (item as IDisposable)?.Dispose();
            s_Free.Push(item);
        }
    }
}
