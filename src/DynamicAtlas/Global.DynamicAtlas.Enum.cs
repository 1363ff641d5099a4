/*
 * Atlas setting enums. Each ATLAS_SIZE member's value is its edge length in pixels, from 128 to
 * 4096. BOX_PACKER_TYPE picks a packing algorithm, and GpuDrawType picks copying or blitting.
 */
namespace DynamicAtlas
{
    public enum ATLAS_SIZE
    {
        SIZE_128 = 128,
        SIZE_256 = 256,
        SIZE_512 = 512,
        SIZE_1024 = 1024,
        SIZE_2048 = 2048,
        SIZE_4096 = 4096,
    }

    public enum BOX_PACKER_TYPE
    {
        DaViking = 0,
        MAX_RECT = 1,
        GreedyCol = 2,
        GreedyRow = 3,
        Unity = 4,
    }

    public enum GpuDrawType
    {
        CopyTextures = 0,
        Blit = 1,
    }
} // namespace DynamicAtlas
