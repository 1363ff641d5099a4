// Stand-in for UnityEngine's Vector2Int (the members src calls).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Vector2Int, this stub defines no == operator and no Equals override.
    /// </summary>
    [Serializable]
    public struct Vector2Int
    {
        public int x;
        public int y;

        public Vector2Int(int x, int y) { this.x = x; this.y = y; }

        public void Set(int newX, int newY) { x = newX; y = newY; }

        public int sqrMagnitude => x * x + y * y;

        public static Vector2Int operator +(Vector2Int a, Vector2Int b) => new Vector2Int(a.x + b.x, a.y + b.y);
        public static Vector2Int operator -(Vector2Int a, Vector2Int b) => new Vector2Int(a.x - b.x, a.y - b.y);
    }
}
