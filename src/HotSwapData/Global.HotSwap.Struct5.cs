/*
 * Describes one hot swap file by version, name, byte size and metadata.
 */
using System;

namespace HotSwapData
{
    public struct HotSwapFileInfo
    {
        public long Version;
        public string Name;
        public long Size;
        public HotSwapFileMeta Meta;
    }
}// namespace HotSwapData
