/*
 * Two flags for a file: whether it is built in and whether it was downloaded.
 */
using UnityEngine;


namespace HotSwapData
{
    public struct HotSwapFileFlags
    {
        public bool IsBuiltIn;
        public bool IsDownloaded;
    }
}// namespace HotSwapData
