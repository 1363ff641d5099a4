/*
 * Pools dictionaries: Get pops a dictionary from the free stack and clears it, or builds a new one
 * sized by Capacity when the stack is empty, and records it in the used set. ReleaseAll clears
 * every handed-out dictionary and moves it back to the free stack. The four singleton subclasses
 * differ only in key/value types and Capacity, and DictionaryPools.ReleaseAll releases all four in
 * one call.
 */
using System.Collections.Generic;

namespace PocoCore
{
    class DictionaryPool<K,V> : PoolBase<Dictionary<K,V>>
    {
        public int Capacity = 10;
        public override Dictionary<K, V> Get()
        {
            state = State.Used;
            if (freeItems.Count == 0)
            {
                Dictionary<K, V> ret = new Dictionary<K, V>(Capacity);
                usedItems.Add(ret);
                CreatedCount++;
                return ret;
            }
            Dictionary<K, V> value = freeItems.Pop();
            // Clearing on reuse matters because PoolBase.Return pushes dictionaries back without
            // clearing them, so without it a caller could see a previous user's entries.
            value.Clear();
            usedItems.Add(value);
            return value;
        }

        /// <summary>
        /// The number only sizes a newly created dictionary. A recycled one keeps the capacity it
        /// was built with, so GetWithCapacity(100) can hand back one created with capacity 3.
        /// </summary>
        public override Dictionary<K, V> GetWithCapacity(int number)
        {
            state = State.Used;
            if (freeItems.Count == 0)
            {
                Dictionary<K, V> ret = new Dictionary<K, V>(number);
                usedItems.Add(ret);
                CreatedCount++;
                return ret;
            }
            Dictionary<K, V> value = freeItems.Pop();
            value.Clear();
            usedItems.Add(value);
            return value;
        }

        public override void ReleaseAll()
        {
            state = State.Released;
            // Every dictionary handed out by Get or GetWithCapacity and not yet passed to Return
            // is in usedItems, so all of them come back here.
            foreach (var v in usedItems)
            {
                v.Clear();
                freeItems.Push(v);
            }
            usedItems.Clear();
        }
    }
}

namespace PocoCore
{
    internal class DictionaryPools
    {
		public static void ReleaseAll(){
			FloatDictionaryPool.Instance.ReleaseAll();
			TinyDictionaryPool.Instance.ReleaseAll();
			SmallDictionaryPool.Instance.ReleaseAll();
			LargeDictionaryPool.Instance.ReleaseAll();
		}
	}
}

namespace PocoCore
{
    class TinyDictionaryPool: DictionaryPool<string, object>
    {
        private TinyDictionaryPool()
        {
            // Capacity is set in the private constructor, which runs when the static Instance
            // field is initialized, before any Get can use the default of 10.
            Capacity = 3;
        }
        public static TinyDictionaryPool Instance = new TinyDictionaryPool();
    }

    class SmallDictionaryPool : DictionaryPool<string, object>
    {
        private SmallDictionaryPool()
        {
            Capacity = 4;
        }
        public static SmallDictionaryPool Instance = new SmallDictionaryPool();
    }

    class LargeDictionaryPool : DictionaryPool<string, object>
    {
        private LargeDictionaryPool()
        {
            Capacity = 16;
        }
        public static LargeDictionaryPool Instance = new LargeDictionaryPool();
    }

    class FloatDictionaryPool : DictionaryPool<string, float>
    {
        private FloatDictionaryPool()
        {
            Capacity = 2;
        }
        public static FloatDictionaryPool Instance = new FloatDictionaryPool();
    }
}
