using System.Collections.Generic;

/// <summary>
/// Small collection helpers.
/// </summary>
public static class Extend
{
    /// <summary>
    /// The value stored under key, or the type's default (null for strings) when there is none.
    /// </summary>
    public static TValue GetValue<TKey, TValue>(Dictionary<TKey, TValue> dict, TKey key)
    {
        TValue value;
        return dict != null && key != null && dict.TryGetValue(key, out value) ? value : default(TValue);
    }
}
