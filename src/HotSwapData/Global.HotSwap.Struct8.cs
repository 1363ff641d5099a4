/*
 * Wraps a file tag as a single string value.
 */
namespace HotSwapData
{
    public struct HotSwapFileTag
    {
        public string Value;
    }
}
