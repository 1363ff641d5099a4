/*
 * Groups a file's flags and its tag together as metadata.
 */
namespace HotSwapData
{
    public struct HotSwapFileMeta
    {
        public HotSwapFileFlags Flags;
        public HotSwapFileTag Tag;
    }
}// namespace HotSwapData
