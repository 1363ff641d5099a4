// Stand-in for UnityEngine's Random (the members src calls).
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random s_Rng = new System.Random();

        // Upper bound excluded; returns min when max <= min.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive) return minInclusive;
            lock (s_Rng) return s_Rng.Next(minInclusive, maxExclusive);
        }

        // Both bounds included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            double u;
            lock (s_Rng) u = s_Rng.Next() / (double)(int.MaxValue - 1);
            return (float)(minInclusive + (maxInclusive - minInclusive) * u);
        }
    }
}
