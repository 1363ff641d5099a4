// Stand-in for Cinemachine's CinemachinePathBase: a path in its object's space, evaluated at a position
// in path units (waypoint index), distance or a normalized fraction of its length.
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachinePathBase : MonoBehaviour
    {
        public enum PositionUnits { PathUnits, Distance, Normalized }

        // Samples per segment for the distance table.
        const int k_Resolution = 20;

        public abstract float MinPos { get; }
        public abstract float MaxPos { get; }
        public abstract Vector3 EvaluateLocalPosition(float pos);

        public Vector3 EvaluatePosition(float pos) => transform.TransformPoint(EvaluateLocalPosition(pos));

        public Vector3 EvaluatePositionAtUnit(float pos, PositionUnits units) => EvaluatePosition(ToPathUnits(pos, units));

        // A distance along the (sampled) path turned into path units; Normalized is a share of the length.
        float ToPathUnits(float pos, PositionUnits units)
        {
            if (units == PositionUnits.PathUnits)
                return pos;
            int n = Mathf.Max(1, Mathf.CeilToInt((MaxPos - MinPos) * k_Resolution));
            var lengths = new float[n + 1];
            Vector3 prev = EvaluatePosition(MinPos);
            for (int i = 1; i <= n; i++)
            {
                Vector3 p = EvaluatePosition(MinPos + (MaxPos - MinPos) * i / n);
                lengths[i] = lengths[i - 1] + Vector3.Distance(prev, p);
                prev = p;
            }
            float d = Mathf.Clamp(units == PositionUnits.Normalized ? pos * lengths[n] : pos, 0f, lengths[n]);
            for (int i = 1; i <= n; i++)
                if (lengths[i] >= d)
                {
                    float seg = lengths[i] - lengths[i - 1];
                    float f = seg > 0f ? (d - lengths[i - 1]) / seg : 0f;
                    return MinPos + (MaxPos - MinPos) * (i - 1 + f) / n;
                }
            return MaxPos;
        }
    }
}
