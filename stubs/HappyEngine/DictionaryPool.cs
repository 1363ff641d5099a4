// Stand-in for the in-house engine's dictionary pool (HappyEngine.Base.DictionaryPool): Pop hands out an empty dictionary, Push clears it and keeps it for the next Pop.
using System.Collections.Generic;

namespace HappyEngine.Base
{
    public static class DictionaryPool<K, V>
    {
        static readonly Stack<Dictionary<K, V>> s_Pool = new Stack<Dictionary<K, V>>();

        public static Dictionary<K, V> Pop(int capacity)
        {
            lock (s_Pool)
                if (s_Pool.Count > 0)
                    return s_Pool.Pop();
            return new Dictionary<K, V>(capacity);
        }

        public static void Push(Dictionary<K, V> dict)
        {
            if (dict == null)
                return;
            dict.Clear();
            lock (s_Pool)
                s_Pool.Push(dict);
        }
    }
}
