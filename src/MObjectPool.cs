using System.Collections.Generic;

/// <summary>
/// Shared pool of plain objects per type. Get hands out a released object when there is one, else a
/// new one; the caller sets every field it reads.
/// </summary>
public static class MCommonObjectPool<T> where T : class, new()
{
    private static readonly Stack<T> s_kPool = new Stack<T>();

    public static T Get()
    {
        return s_kPool.Count > 0 ? s_kPool.Pop() : new T();
    }

    public static void Release(T kObj)
    {
        if (kObj != null && !s_kPool.Contains(kObj))
            s_kPool.Push(kObj);
    }
}

/// <summary>
/// Pool of the text data and list nodes of the HUD and map text, kept apart from the common pool.
/// </summary>
public static class MActionObjectPool<T> where T : class, new()
{
    private static readonly Stack<T> s_kPool = new Stack<T>();

    public static T Get()
    {
        return s_kPool.Count > 0 ? s_kPool.Pop() : new T();
    }

    public static void Release(T kObj)
    {
        if (kObj != null && !s_kPool.Contains(kObj))
            s_kPool.Push(kObj);
    }
}

/// <summary>
/// Pool of dictionaries; a dictionary comes back empty.
/// </summary>
public static class MDictionaryPool<TKey, TValue>
{
    private static readonly Stack<Dictionary<TKey, TValue>> s_kPool = new Stack<Dictionary<TKey, TValue>>();

    public static Dictionary<TKey, TValue> Get()
    {
        return s_kPool.Count > 0 ? s_kPool.Pop() : new Dictionary<TKey, TValue>();
    }

    public static void Release(Dictionary<TKey, TValue> kDict)
    {
        if (kDict == null || s_kPool.Contains(kDict))
            return;
        kDict.Clear();
        s_kPool.Push(kDict);
    }
}
