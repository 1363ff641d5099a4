// Stand-in for the quality system's profiler record (HLQS.QS_ProfilerRecord): the frame rate is worked out from the engine loop's frame time, a record's average FPS from the frames and seconds between its start and stop; no units are counted here.
using System.Collections.Generic;
using UnityEngine;

namespace HLQS
{
    public enum ProfilerRecordType
    {
        FPS = 0,
    }

    public enum ProfilerIntervalUnit
    {
        Count = 0,
    }

    public class QS_ProfilerRecord
    {
        public class RecorderGroup
        {
            internal readonly Dictionary<int, ProfilerRecordType> m_Recorders = new Dictionary<int, ProfilerRecordType>();
            internal int m_StartFrame, m_Frames;
            internal float m_StartTime, m_Seconds;
            internal bool m_Running;

            public void AddRecorder(int id, ProfilerRecordType type, ProfilerIntervalUnit unit, int interval) => m_Recorders[id] = type;
        }

        readonly Dictionary<string, RecorderGroup> m_Records = new Dictionary<string, RecorderGroup>();

        public int FPS() => Time.deltaTime > 0f ? Mathf.RoundToInt(1f / Time.deltaTime) : 0;

        public void StartRecord(string name, RecorderGroup group)
        {
            group.m_StartFrame = Time.frameCount;
            group.m_StartTime = Time.time;
            group.m_Running = true;
            m_Records[name] = group;
        }

        public void StopRecord(string name)
        {
            if (!m_Records.TryGetValue(name, out RecorderGroup group) || !group.m_Running)
                return;
            group.m_Frames = Time.frameCount - group.m_StartFrame;
            group.m_Seconds = Time.time - group.m_StartTime;
            group.m_Running = false;
        }

        // The average of a stopped record's recorder: frames per second over the recorded time.
        public bool TryGetRecorderAvg(string name, int id, out double avg)
        {
            avg = 0;
            if (!m_Records.TryGetValue(name, out RecorderGroup group) || group.m_Running || group.m_Seconds <= 0f
                || !group.m_Recorders.TryGetValue(id, out ProfilerRecordType type) || type != ProfilerRecordType.FPS)
                return false;
            avg = group.m_Frames / (double)group.m_Seconds;
            return true;
        }

        // Units of a tag in use: the game registers none with this stand-in.
        public int GetUnitNowUseCount(int unitTag) => 0;

        public int GetUnitPoolCount(int unitTag) => 0;

        // Nothing is drawn, so no draw calls, passes, vertices or batches are counted.
        public int DrawCalls() => 0;
        public int SetPassCalls() => 0;
        public int Vertices() => 0;
        public int Batches() => 0;

        // Bytes the managed heap holds; the Lua heap in KB is not measured here.
        public long TotalUsedMemory() => System.GC.GetTotalMemory(false);
        public System.Func<float> LuaMemory = () => 0f;

        // Per frame: the frame rate is read from the engine loop, so there is nothing to sample.
        public void Update() { }

        // Drops the records when the program ends.
        public void Clear() => m_Records.Clear();
    }
}
