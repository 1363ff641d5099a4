// Stand-in for the in-house engine's collection and object helpers (HappyEngine).
using System;
using System.Collections.Generic;

namespace HappyEngine
{
    public static class Extensions
    {
        public static bool IsNullOrEmpty<T>(this T[] array) => array == null || array.Length == 0;
        public static bool IsNullOrEmpty<T>(this ICollection<T> collection) => collection == null || collection.Count == 0;
        public static bool IsNullOrEmpty(this string text) => string.IsNullOrEmpty(text);

        // The number the text holds, or 0 when it holds none.
        public static int ToInt(this string text) => int.TryParse(text, out int value) ? value : 0;

        // Puts the object under the parent (the top level for null), as Transform.SetParent does.
        public static void SetParent(this UnityEngine.GameObject go, UnityEngine.GameObject parent) => go.transform.SetParent(parent == null ? null : parent.transform);

        // Destroys the object's component of that type, if it has one.
        public static void RemoveComponent<T>(this UnityEngine.GameObject go) where T : UnityEngine.Component
        {
            T component = go.GetComponent<T>();
            if (component != null)
                UnityEngine.Object.Destroy(component);
        }
    }
}
