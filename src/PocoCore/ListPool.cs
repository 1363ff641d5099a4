/*
 * Pools lists in the same way as the dictionary pool. Get and GetWithCapacity pop a list and clear
 * it, or create one when the free stack is empty, and record it in the used set. ReleaseAll clears
 * each used list and pushes it back. The GameObject, object and string singletons keep the default
 * Capacity of 10, and ListPools.ReleaseAll releases all three together.
 */
using System.Collections.Generic;

namespace PocoCore
{
    class ListPool<T> : PoolBase<List<T>>
    {
        public int Capacity = 10;
        public override List<T> Get()
        {
            state = State.Used;
            if (freeItems.Count == 0)
            {
                List<T> ret = new List<T>(Capacity);
                usedItems.Add(ret);
                CreatedCount++;
                return ret;
            }
            List<T> value = freeItems.Pop();
            value.Clear();
            usedItems.Add(value);
            return value;
        }

        /// <summary>
        /// The number only applies when a new list is created. A recycled list keeps its existing
        /// capacity, though List&lt;T&gt; still grows as items are added.
        /// </summary>
        public override List<T> GetWithCapacity(int number)
        {
            state = State.Used;
            if (freeItems.Count == 0)
            {
                List<T> ret = new List<T>(number);
                usedItems.Add(ret);
                CreatedCount++;
                return ret;
            }
            List<T> value = freeItems.Pop();
            value.Clear();
            usedItems.Add(value);
            return value;
        }
        public override void ReleaseAll()
        {
            state = State.Released;
            foreach (var v in usedItems)
            {
                // Clearing at release removes the pooled lists' references to their elements,
                // including GameObjects, while the lists wait on the free stack.
                v.Clear();
                freeItems.Push(v);
            }
            usedItems.Clear();
        }
    }
}

namespace PocoCore
{
    internal class ListPools
    {
		public static void ReleaseAll()
		{
			GameObjectListPool.Instance.ReleaseAll();
			ObjectListPool.Instance.ReleaseAll();
			StringListPool.Instance.ReleaseAll();
		}

	}
}

namespace PocoCore
{
    class GameObjectListPool : ListPool<UnityEngine.GameObject>
    {
        public static GameObjectListPool Instance = new GameObjectListPool();
    }

    class ObjectListPool : ListPool<object>
    {
        public static ObjectListPool Instance = new ObjectListPool();
    }

    class StringListPool : ListPool<string>
    {
        public static StringListPool Instance = new StringListPool();
    }
    
}
