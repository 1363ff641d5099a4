/*
 * Two begin/end kinds, LOG at 1 and ANALYZE at 2, so a default 0 matches neither.
 */
namespace MonitorLib.GOT
{
    public enum EBeginEndType
    {
        LOG = 1,
        ANALYZE = 2,
    }
}// namespace MonitorLib.GOT
