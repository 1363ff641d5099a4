/*
 * Wraps a CompressedRuntimeAtlas, built with the chosen packer type, in the keyed atlas base. It
 * adds ClearWithTexture, which fills the atlas texture by tiling one square texture across it with
 * GPU copies.
 */
using UnityEngine;

namespace DynamicAtlas
{
    public sealed class CompressedTextureAtlas<T> : Obf_H.KeyedDynamicAtlas<T>
    {
        public CompressedTextureAtlas(string name, DynamicAtlas.BOX_PACKER_TYPE boxPackerType = DynamicAtlas.BOX_PACKER_TYPE.GreedyCol) : base(new RUN_TIME_ABLE.Atlas.CompressedRuntimeAtlas(name, boxPackerType), true)
        {

        }

        public void ClearWithTexture(Texture input)
        {
            if (input == null)
            {
                Debug.LogError("[CompressedTextureAtlas] ClearWithTexture: Input Texture Is Null");
                return;
            }
            var output = this.Atlas.Texture;
            // Graphics.CopyTexture copies raw data, so the source must share the atlas's graphics
            // format; a mismatch is logged and nothing is copied.
            if (input.graphicsFormat != output.graphicsFormat)
            {
                Debug.LogError($"[CompressedTextureAtlas] ClearWithTexture: Incorrect Format Src: {input.graphicsFormat}  Target: {output.graphicsFormat}");
                return;
            }
            var size = input.width;
            var input_h = input.height;
            var output_w = output.width;
            // The input must be square, and its side must divide the atlas width exactly; e.g. a
            // 64x64 tile fits a 256-wide atlas and a 100x100 one does not.
            if (input_h != size || output_w % size != 0)
            {
                Debug.LogError($"[CompressedTextureAtlas] ClearWithTexture: Invalid Texture Size With Height: {input_h} Width: {size} , TargetSize: {output_w}");
                return;
            }
            // Tiles per row, and both loops use it. A 64 tile on a 256-wide atlas makes 4x4 = 16
            // copies, covering 256x256 from the origin.
            var x_y_offset = output_w / size;
            for (int x = 0; x < x_y_offset; ++x)
            {
                for (int y = 0; y < x_y_offset; ++y)
                {
                    Graphics.CopyTexture(input, 0, 0, 0, 0, size, size, output, 0, 0, x * size, y * size);
                }
            }
        }
    }
}
