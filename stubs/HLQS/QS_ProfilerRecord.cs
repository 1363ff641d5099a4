// Stand-in for the quality system's profiler record (HLQS.QS_ProfilerRecord): the frame rate is worked out from the engine loop's frame time.
using UnityEngine;

namespace HLQS
{
    public class QS_ProfilerRecord
    {
        public int FPS() => Time.deltaTime > 0f ? Mathf.RoundToInt(1f / Time.deltaTime) : 0;
    }
}
