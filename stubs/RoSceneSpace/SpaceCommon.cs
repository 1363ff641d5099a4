// Stand-in for RoSceneSpace's helpers: SpaceCommon (height packing, ring search, segment walk), SpaceLog and its logger, the segment point checker and the path error codes.
using System;
using System.Numerics;

namespace RoSceneSpace
{
    public enum PathFindErrorCode
    {
        None,
        NoWayPoint,
        PathNotFound,
    }

    public interface ISpaceLogger
    {
        void Debug(string msg);
        void Warn(string msg);
        void Error(string msg);
    }

    // Answers whether a point of a segment can be walked on; min and max bound the allowed height.
    public interface ISegmentPointChecker
    {
        bool IsWalkable(Vector2 point, float min, float max);
        void Reset();
    }

    public static class SpaceLog
    {
        static ISpaceLogger s_logger;

        public static void SetLogger(ISpaceLogger logger) { s_logger = logger; }
        public static void Debug(string msg) { s_logger?.Debug(msg); }
        public static void Warn(string msg) { s_logger?.Warn(msg); }
        public static void Error(string msg) { s_logger?.Error(msg); }
    }

    public static class SpaceCommon
    {
        // Heights from -1000 up in tenths.
        public static ushort HeightToNormalizeValue(float height) => (ushort)Math.Clamp(Math.Round((height + 1000f) * 10f), 0, ushort.MaxValue);

        public static float NormalizeValueToHeight(ushort value) => value / 10f - 1000f;

        // Tries the centre when minRadius is 0, then square rings from minRadius (at least step) out to
        // maxRadius, step apart, points step apart on each ring, inside [min, max); at most maxCount tests.
        public static bool SearchAround(Vector2 center, int minRadius, int maxRadius, float step, Func<Vector2, bool> check,
            ref Vector2 result, Vector2 min, Vector2 max, int maxCount)
        {
            int count = 0;
            bool Try(Vector2 p, ref Vector2 res)
            {
                if (p.X < min.X || p.Y < min.Y || p.X >= max.X || p.Y >= max.Y)
                    return false;
                count++;
                if (!check(p))
                    return false;
                res = p;
                return true;
            }
            if (minRadius <= 0 && Try(center, ref result))
                return true;
            for (float r = Math.Max(minRadius, step); r <= maxRadius + 1e-4f && count < maxCount; r += step)
            {
                int n = (int)Math.Round(2 * r / step);
                for (int i = 0; i < n && count < maxCount; i++)
                {
                    float d = -r + i * step;
                    if (Try(center + new Vector2(d, -r), ref result) || Try(center + new Vector2(r, d), ref result)
                        || Try(center + new Vector2(-d, r), ref result) || Try(center + new Vector2(-r, -d), ref result))
                        return true;
                }
            }
            return false;
        }

        // Tests points step apart from p1 to p2 with isWalkable(point, t, length); on the first failure
        // minD is the fraction along the segment of the last point that passed.
        public static bool WalkOnSegment(Vector2 p1, Vector2 p2, Func<Vector2, float, float, bool> isWalkable, out float minD, float step)
        {
            float length = Vector2.Distance(p1, p2);
            int n = Math.Max(1, (int)Math.Ceiling(length / step));
            minD = 0f;
            for (int i = 0; i <= n; i++)
            {
                float t = (float)i / n;
                if (!isWalkable(Vector2.Lerp(p1, p2, t), t, length))
                    return false;
                minD = t;
            }
            minD = 1f;
            return true;
        }
    }
}
