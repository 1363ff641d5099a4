/*
 * Holds one record of profiling figures per named sample, plus an interface for types that read
 * and write themselves through BinaryReader and BinaryWriter.
 */
using System.IO;

namespace EngineData
{
    public struct ProfileSampleRecord
    {
        public string Name;
        public long CallCount;
        public long TotalTime;
        public long SelfTime;
        public long MinTime;
        public long MaxTime;
        public long TotalAlloc;
        public float AvgTime;
        public float AvgSelfTime;
        public float Percent;
        public long FrameIndex;
    }

    public interface IBinarySerializable
    {
        /// <summary>
        /// A binary stream carries no field names, so Read has to consume values in exactly the
        /// order Write emitted them.
        /// </summary>
        void Read(BinaryReader reader);
        void Write(BinaryWriter writer);
    }
}
