// Stand-in for the in-house engine's collection and string helpers (HappyEngine).
using System;

namespace HappyEngine
{
    public static class Extensions
    {
        public static bool IsNullOrEmpty<T>(this T[] array) => array == null || array.Length == 0;

        public static bool IsNullOrEmpty(this string text) => string.IsNullOrEmpty(text);
    }
}
