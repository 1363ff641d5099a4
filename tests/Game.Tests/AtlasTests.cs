/*
 * Checks the atlas code end to end. Layouts and the shelf packer get lists of sizes, and their
 * rects are tested for size, bounds and overlap. The runtime, keyed and native atlases get
 * solid-colour textures, and their UVs and copied pixels are read back. The Image extension is
 * checked to follow a growing atlas until its reference is cleared. Each source is a single colour
 * from Solid, so one pixel shows which slot it came from.
 */
using System.Collections.Generic;
using AtlasLayout;
using DynamicAtlas;
using DynamicAtlas.RUN_TIME_ABLE.Atlas;
using Obf_H;
using ShelfPacking;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class AtlasTests : EngineTest
    {
        /// <summary>
        /// Texture2D keeps Color pixels whatever its format, so DXT5 sources can be probed with
        /// GetPixel just like RGBA32 ones.
        /// </summary>
        static Texture2D Solid(int w, int h, Color color, TextureFormat format = TextureFormat.RGBA32)
        {
            var tex = new Texture2D(w, h, format, false) { name = "tex" + color };
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    tex.SetPixel(x, y, color);
            return tex;
        }

        /// <summary>
        /// Edges are half-open, so rects that only share a border do not overlap: for a spanning x
        /// 0 to 10 and b spanning 10 to 20, the test 10 &lt; 10 is false.
        /// </summary>
        static bool Overlap(RectInt a, RectInt b) => a.x < b.xMax && b.x < a.xMax && a.y < b.yMax && b.y < a.yMax;

        // ATL-1
        [Fact]
        public void LayoutsPackWithoutOverlapInsideTheirGrownSize()
        {
            // Widths run from 60 to 170 and heights from 90 down to 35. The twelve areas add up to
            // 79,100 pixels, more than the 65,536 of a 256 square.
            var sizes = new List<Vector2Int>();
            for (int i = 0; i < 12; i++)
                sizes.Add(new Vector2Int(60 + 10 * i, 90 - 5 * i));
            var layouts = new AtlasLayoutBase[] { new NodeAtlasLayout(true), new NodeAtlasLayout(false), new MaxRectsPacker(), new ShelfAtlasLayout(), new UnityPacker() };
            foreach (var layout in layouts)
            {
                Assert.True(layout.Build(sizes), layout.GetType().Name);
                Assert.Equal(sizes.Count, layout.Count);
                // 256 is too small for these sizes, so the layout doubles (width first) to fit them.
                // 256 is too small for these sizes: a square doubles its width, otherwise its height.
                Assert.True(layout.Width > 256 && (layout.Width == layout.Height || layout.Width == 2 * layout.Height), layout.GetType().Name);
                // A power of two has one bit set, so w & (w - 1) is zero: 512 & 511 = 0, while 768
                // & 767 = 512.
                Assert.True(layout.Width <= (int)layout.MaxSize && (layout.Width & (layout.Width - 1)) == 0, layout.GetType().Name);
                for (int i = 0; i < sizes.Count; i++)
                {
                    // Value throws if GetRect returned null, so this also proves that every built
                    // index has a rect.
                    RectInt r = layout.GetRect(i).Value;
                    Assert.Equal(sizes[i], new Vector2Int(r.width, r.height));
                    Assert.True(r.x >= 0 && r.y >= 0 && r.xMax <= layout.Width && r.yMax <= layout.Height, layout.GetType().Name);
                    for (int j = 0; j < i; j++)
                        Assert.False(Overlap(r, layout.GetRect(j).Value), layout.GetType().Name);
                }

                // A Build that cannot fit keeps the layout it had, so a later Add goes beside the kept rects.
                Assert.False(layout.Build(new[] { new Vector2Int(5000, 5000) }), layout.GetType().Name);
                int added = layout.Add(new Vector2Int(16, 16));
                // The overlap check runs only when Add returned a non-negative index; a failed Add
                // skips it.
                for (int j = 0; added >= 0 && j < sizes.Count; j++)
                    Assert.False(Overlap(layout.GetRect(added).Value, layout.GetRect(j).Value), layout.GetType().Name);
            }

            // Adding one at a time grows the node layout the same way.
            var node = new NodeAtlasLayout(true);
            for (int i = 0; i < 5; i++)
                Assert.Equal(i, node.Add(new Vector2Int(200, 200)));
            // A 512x512 square holds two 200-pixel squares per row in two rows, four in all. The
            // fifth doubles the width, giving the expected 1024x512.
            Assert.Equal((1024, 512), (node.Width, node.Height));
            // Only indices 0 to 4 were added, so index 5 has no rect.
            Assert.Null(node.GetRect(5));
        }

        // ATL-2
        [Fact]
        public void ShelfPackerPlacesQueuedRects()
        {
            var packer = new ShelfPacker(100, 100);
            // The third argument is an id carried with the rect; after Pack, GetPackedId shows the
            // order the rects were placed in.
            packer.Add(30, 20, 7);
            packer.Add(40, 10, 8);
            Assert.Equal(2, packer.Pack());
            var a = packer.GetPackedRect(0, new PackerRect()).ToRectInt();
            var b = packer.GetPackedRect(1, new PackerRect()).ToRectInt();
            // The widest goes first.
            Assert.Equal(8, packer.GetPackedId(0));
            Assert.Equal((40, 10, 30, 20), (a.width, a.height, b.width, b.height));
            Assert.False(Overlap(a, b));
            // Side by side the two rects would use at least 70; a used width of 40 means the wider
            // rect alone sets it.
            Assert.Equal(40, packer.UsedWidth);
        }

        // ATL-3
        [Fact]
        public void RuntimeAtlasCopiesTexturesAndGivesTheirUVs()
        {
            // With Padding 0 the expected rects fall on exact multiples of 256.
            var atlas = new CompressedRuntimeAtlas("ui", BOX_PACKER_TYPE.GreedyRow) { Padding = 0 };
            var colors = new[] { Color.red, Color.green, Color.blue, Color.white, Color.black };
            var textures = new List<Texture>();
            foreach (var c in colors)
                textures.Add(Solid(256, 256, c, TextureFormat.DXT5));
            Assert.True(atlas.Add(textures));
            var pixels = (Texture2D)atlas.Texture;
            // Four 256 squares fill a 1024-wide row and the fifth starts a second row, so the
            // height is 512.
            Assert.Equal((1024, 512), (pixels.width, pixels.height));
            // Slot 1 starts at x 256: 256/1024 = 0.25 for both x and width, and 256/512 = 0.5 for
            // the height.
            Assert.Equal(new Rect(0.25f, 0f, 0.25f, 0.5f), atlas.GetUV(1));
            Assert.Equal(Color.green, pixels.GetPixel(256 + 10, 10));
            // (255, 255) is the last pixel of slot 0, so with no padding slot 1 must begin exactly
            // at 256.
            Assert.Equal(Color.red, pixels.GetPixel(255, 255));

            // The probe goes through the reference read before Set, so the yellow shows that Set
            // writes into that same texture.
            Assert.True(atlas.Set(1, Solid(256, 256, Color.yellow, TextureFormat.DXT5)));
            Assert.Equal(Color.yellow, pixels.GetPixel(256 + 10, 10));
            // A removed slot's space takes the next texture; the other indices keep their rects.
            Assert.True(atlas.Remove(1));
            Assert.False(atlas.Remove(1));
            int again = atlas.Add(Solid(256, 256, Color.cyan, TextureFormat.DXT5));
            // Indices are not reused: after 0 to 4 the next Add gets 5, even though it fills slot
            // 1's space.
            Assert.Equal(5, again);
            Assert.Equal(atlas.GetUV(1), atlas.GetUV(again));
            Assert.Equal(Color.cyan, pixels.GetPixel(256 + 10, 10));
            // Slot 2's rect is unchanged by the removal and the refill.
            Assert.Equal(new Rect(0.5f, 0f, 0.25f, 0.5f), atlas.GetUV(2));
            atlas.Reset();
            Assert.Equal(0, atlas.Count);

            // A single texture that grows the atlas keeps the pixels copied before it.
            var grown = new CompressedRuntimeAtlas("grow", BOX_PACKER_TYPE.GreedyCol) { Padding = 0 };
            Assert.Equal(0, grown.Add(Solid(200, 200, Color.red, TextureFormat.DXT5)));
            Assert.Equal(1, grown.Add(Solid(200, 200, Color.green, TextureFormat.DXT5)));
            var grownPixels = (Texture2D)grown.Texture;
            // Two 200-pixel squares cannot stack in a 256 column, so the atlas is 512 wide and 256
            // high. These are the factors used below to turn UVs back into pixels.
            Assert.Equal(512, grownPixels.width);
            Assert.Equal(Color.red, grownPixels.GetPixel(10, 10));
            Assert.Equal(Color.green, grownPixels.GetPixel((int)(grown.GetUV(1).Value.x * 512) + 10, (int)(grown.GetUV(1).Value.y * 256) + 10));
        }

        [Fact]
        public void RuntimeAtlasAddedBySizeHasATextureOfThePackedSize()
        {
            var atlas = new CompressedRuntimeAtlas("sizes");
            Assert.True(atlas.Add(new[] { new Vector2Int(300, 100), new Vector2Int(100, 100) }));
            // The texture must match the packer's size exactly, so a 300-pixel width gives a UV
            // width of 300 over that width.
            Assert.Equal((atlas.Packer.Width, atlas.Packer.Height), (atlas.Width, atlas.Height));
            Assert.Equal(300f / atlas.Width, atlas.GetUV(0).Value.width);
        }

        // ATL-4
        [Fact]
        public void KeyedAtlasFindsTexturesByKey()
        {
            DynamicAtlasManager.Instance.Obf_bhA();
            var atlas = new SimpleKeyedDynamicAtlas<string>("keyed");
            int index = atlas.AddTexture("icon", Solid(64, 32, Color.red));
            Assert.True(index >= 0);
            Assert.Equal(index, atlas.IndexOf("icon"));
            // In a 256 atlas, a 64x32 texture at the origin gives 64/256 = 0.25 and 32/256 =
            // 0.125.
            Assert.Equal(new Rect(0f, 0f, 0.25f, 0.125f), atlas.GetTextureRect(index));
            // A key already present is refused with -1, even when the texture is different.
            Assert.Equal(-1, atlas.AddTexture("icon", Solid(8, 8, Color.red)));
            Assert.True(atlas.Remove("icon"));
            Assert.False(atlas.Remove("icon"));
            // Cleared, a key is added again and its UV is that of its new rect.
            atlas.Clear();
            Assert.Equal(0, atlas.AddTexture("icon", Solid(16, 16, Color.red)));
            Assert.Equal(new Rect(0f, 0f, 16f / atlas.Atlas.Texture.width, 16f / atlas.Atlas.Texture.height), atlas.GetTextureRect(0));
            atlas.Release();
        }

        // ATL-4, as Lua calls the manager
        [Fact]
        public void ManagerAddsTexturesForLua()
        {
            DynamicAtlasManager.Instance.Obf_bhA();
            using var env = new XLua.LuaEnv();
            // The second call reuses the key 'icon', and the test expects the first index back
            // rather than -1.
            object[] result = env.DoString(@"
                local manager = CS.DynamicAtlas.DynamicAtlasManager.Instance
                local tex = CS.UnityEngine.Texture2D(32, 16)
                local index = manager:Obf_NhA(tex, 'icon')
                return index, manager:Obf_NhA(CS.UnityEngine.Texture2D(8, 8), 'icon'), manager:GetAtlasTextureRect(index).width");
            Assert.True((int)result[0] >= 0);
            Assert.Equal(result[0], result[1]);
            // The rect width comes back from Lua as a double.
            Assert.True((double)result[2] > 0);
        }

        [Fact]
        public void KeyedAtlasKeysFollowTheTexturesAfterASkippedDuplicate()
        {
            DynamicAtlasManager.Instance.Obf_bhA();
            var atlas = new SimpleKeyedDynamicAtlas<string>("dup");
            var items = new[]
            {
                new AtlasPacking.AtlasTextureItem<string> { Key = "a", Texture = Solid(16, 16, Color.red) },
                new AtlasPacking.AtlasTextureItem<string> { Key = "a", Texture = Solid(16, 16, Color.red) },
                new AtlasPacking.AtlasTextureItem<string> { Key = "b", Texture = Solid(128, 64, Color.blue) },
            };
            Assert.True(atlas.SetTextures(items));
            // The second "a" is skipped, so "b" lands at index 1 rather than 2.
            Assert.Equal(1, atlas.IndexOf("b"));
            // In a 256 atlas, 128x64 gives 0.5 by 0.25; only the size is checked, not the
            // position.
            Assert.Equal(new Rect(0f, 0f, 0.5f, 0.25f).size, atlas.GetTextureRect(atlas.IndexOf("b")).Value.size);
        }

        [Fact]
        public void NativeAtlasPacksTheKeyedTextureList()
        {
            var atlas = new KeyedDynamicAtlas<string>(new Texture2DAtlas_Native("native"));
            Assert.True(atlas.SetTextures(new Dictionary<string, Texture2D> { ["a"] = Solid(100, 50, Color.red), ["b"] = Solid(20, 20, Color.green) }));
            var sprite = ((Texture2DAtlasBase)atlas.Atlas).UTSprites_Get(atlas.IndexOf("b"));
            Assert.Equal(new Vector2(20, 20), sprite.rect.size);
            // The rect's bottom-left pixel must be green, which shows the texture was copied where
            // the rect says.
            Assert.Equal(Color.green, sprite.texture.GetPixel((int)sprite.rect.x, (int)sprite.rect.y));
        }

        // ATL-5
        [Fact]
        public void MergedImageGetsItsSpriteAndTheNewOneWhenTheAtlasChanges()
        {
            var atlas = new Texture2DDynamicAtlas<string>("merge");
            Assert.Equal(0, atlas.AddTexture("a", Solid(64, 64, Color.red)));
            var image = new GameObject("icon").AddComponent<Image>();
            Assert.True(image.SetDynamicTextureInAtlas("merge", "a"));
            Sprite first = image.sprite;
            // This sprite rect is in pixels, unlike the fractional UVs of the other atlases.
            Assert.Equal(new Rect(0, 0, 64, 64), first.rect);
            Assert.Same(atlas.Atlas.Texture, first.texture);

            // A texture too big for 256 grows the atlas: the image is given a sprite of the new texture.
            Assert.Equal(1, atlas.AddTexture("big", Solid(250, 250, Color.blue)));
            Assert.NotSame(first, image.sprite);
            Assert.Same(atlas.Atlas.Texture, image.sprite.texture);
            // 64 + 250 exceeds 256, so the atlas grew; the red at (10, 10) shows the first texture
            // was carried into the new texture.
            Assert.Equal(Color.red, image.sprite.texture.GetPixel(10, 10));

            image.ClearDynamicTextureRef();
            Sprite kept = image.sprite;
            atlas.AddTexture("huge", Solid(500, 500, Color.green));
            // With the reference cleared, the image keeps its old sprite even though a 500-pixel
            // texture grows the atlas again.
            Assert.Same(kept, image.sprite);
            // No atlas named "none" was created, so the call returns false.
            Assert.False(image.SetDynamicTextureInAtlas("none", "a"));
        }
    }
}
