/*
 * A static queue per type T recycles released instances, and Get prefers them over constructing
 * new ones.
 */
using System.Collections.Generic;


public static class ObjectPool<T> where T : new()
{
	private static readonly Queue<T> pool;

	static ObjectPool()
	{
		pool = new Queue<T>();
	}

	public static T Get()
	{
		if (pool.Count > 0)
		{
			return pool.Dequeue();
		}
		// When the queue is empty, a fresh instance is built instead.
		return new T();
	}

	public static void Release(T a)
	{
		pool.Enqueue(a);
	}
}
