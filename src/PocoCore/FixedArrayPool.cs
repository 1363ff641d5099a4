/*
 * Pools arrays of ArrayLength elements. Unlike the collection pools, Get does not reset a recycled
 * array, so it holds whatever values it had when it was put back. FloatPairPool keeps the default
 * length of 2 and zeroes both slots in its ReleaseAll, and FloatArrayPools.ReleaseAll releases it.
 */
using System;

namespace PocoCore
{
    class FixedArrayPool<T> : PoolBase<T[]>
    {
        public int ArrayLength = 2;

        public override T[] Get()
        {
            state = State.Used;
            if (freeItems.Count == 0)
            {
                T[] ret = new T[ArrayLength];
                usedItems.Add(ret);
                CreatedCount++;
                return ret;
            }
            // No reset happens here: an array put back through Return still holds its old values.
            T[] value = freeItems.Pop();
            usedItems.Add(value);
            return value;
        }

        public override T[] GetWithCapacity(int i)
        {
            throw new Exception("Not Imp");
        }

        public override void ReleaseAll()
        {
            state = State.Released;
            foreach (var v in usedItems)
            {
                freeItems.Push(v);
            }
            usedItems.Clear();
        }
    }
}

namespace PocoCore
{
    internal class FloatArrayPools
    {
		public static void ReleaseAll()
		{
			FloatPairPool.Instance.ReleaseAll();
		}

	}
}

namespace PocoCore
{

    class FloatPairPool: FixedArrayPool<float>
    {
        public static FloatPairPool Instance = new FloatPairPool();

        public override void ReleaseAll()
        {
            state = State.Released;
            foreach (var v in usedItems)
            {
                // Indexes 0 and 1 match the default ArrayLength of 2, which FloatPairPool does not
                // change.
                v[0] = 0;
                v[1] = 0;
                freeItems.Push(v);
            }
            usedItems.Clear();
        }

    }
}
