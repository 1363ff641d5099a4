/*
 * Runtime texture atlases that pack many images into one texture, either a RenderTexture drawn on
 * the GPU or a Texture2D written by copy or pixel calls. RenderTextureAtlas and Texture2DAtlas
 * hand layout to a packer object picked from DynamicAtlas.BOX_PACKER_TYPE. They then grow the
 * backing texture to the packer's Width and Height and draw each image at the rectangle the packer
 * returns for its index. Texture2DAtlas_Native instead lets Texture2D.PackTextures lay out and
 * draw in one call, and it keeps the resulting rectangles itself. Each atlas caches per-index data
 * (UV rects or Sprites) and calls RefreshUVDic after a size change, before the base class refresh.
 * UTPackInfo, and UTDrawInfo where present, hold status and timing text for the last pack or add.
 */
namespace Obf_H
{
    /// <summary>
    /// Atlas whose pixels live in a temporary RenderTexture held in the base class field _atlas.
    /// Layout comes from boxPacker, and rects caches a UV rectangle per packed index as fractions
    /// of the current atlas size. Drawing goes through either a Blit with the shared TextureBlit
    /// material, which Init must create first, or Graphics.CopyTexture, as chosen by GpuDrawType_.
    /// </summary>
    public class RenderTextureAtlas : DynamicAtlas.RuntimeAtlasBase<UnityEngine.RenderTexture>, DynamicAtlas.IRuntimeAtlas, System.IDisposable
    {
        /// <summary>
        /// Shader property id for the matrix that UTDrawTex sets on TextureBlit before each Blit;
        /// it is resolved once for all instances.
        /// </summary>
        private static int PropID_ImageMVP = UnityEngine.Shader.PropertyToID("_ImageMVP");
        private System.Collections.Generic.Dictionary<int, UnityEngine.Rect> rects;
        private AtlasLayout.AtlasLayoutBase boxPacker;
        private System.Diagnostics.Stopwatch sw;
        public string UTPackInfo;
        public string UTDrawInfo;
        /// <summary>
        /// Shared by every instance. It stays null until Init is called, and a Blit-mode draw
        /// before that throws.
        /// </summary>
        private static UnityEngine.Material TextureBlit;
        public AtlasLayout.AtlasLayoutBase Obf_a
        {
            get
            {
                return boxPacker;
            }
        }
        /// <summary>
        /// Count, Padding, DefaultSize and MaxSize all forward straight to boxPacker; the atlas
        /// keeps no copy of them.
        /// </summary>
        public override int Count
        {
            get
            {
                return boxPacker.Count;
            }
        }
        public override int Padding
        {
            get
            {
                return boxPacker.Padding;
            }
            set
            {
                boxPacker.Padding = value;
            }
        }
        public override DynamicAtlas.ATLAS_SIZE DefaultSize
        {
            get
            {
                return boxPacker.InitialSize;
            }
            set
            {
                boxPacker.InitialSize = value;
            }
        }
        public override DynamicAtlas.ATLAS_SIZE MaxSize
        {
            get
            {
                return boxPacker.MaxSize;
            }
            set
            {
                boxPacker.MaxSize = value;
            }
        }
        /// <summary>
        /// Chooses the drawing path in UTDrawTex; any value other than Blit and CopyTextures makes
        /// every draw return false without drawing.
        /// </summary>
        public DynamicAtlas.GpuDrawType GpuDrawType_ = DynamicAtlas.GpuDrawType.Blit;
        /// <summary>
        /// Scratch list reused by RefreshRects to hold the keys, because rects is written while
        /// those keys are walked.
        /// </summary>
        private System.Collections.Generic.List<int> cacheUpdateRects = new System.Collections.Generic.List<int>();
        /// <summary>
        /// boxPackerType picks the layout algorithm; GreedyCol and GreedyRow share NodeAtlasLayout
        /// and differ only in the bool passed to it.
        /// </summary>
        public RenderTextureAtlas(string name, DynamicAtlas.BOX_PACKER_TYPE boxPackerType = DynamicAtlas.BOX_PACKER_TYPE.GreedyCol) : base(name)
        {
            rects = new System.Collections.Generic.Dictionary<int, UnityEngine.Rect>();
            sw = new System.Diagnostics.Stopwatch();
            switch (boxPackerType)
            {
                case DynamicAtlas.BOX_PACKER_TYPE.DaViking:
                    boxPacker = new AtlasLayout.ShelfAtlasLayout();
                    break;
                case DynamicAtlas.BOX_PACKER_TYPE.MAX_RECT:
                    boxPacker = new DynamicAtlas.MaxRectsPacker();
                    break;
                case DynamicAtlas.BOX_PACKER_TYPE.GreedyCol:
                    boxPacker = new AtlasLayout.NodeAtlasLayout(true);
                    break;
                case DynamicAtlas.BOX_PACKER_TYPE.GreedyRow:
                    boxPacker = new AtlasLayout.NodeAtlasLayout(false);
                    break;
                case DynamicAtlas.BOX_PACKER_TYPE.Unity:
                    boxPacker = new DynamicAtlas.UnityPacker();
                    break;
            }
        }
        /// <summary>
        /// Lays out sizes only; no texture is created, resized or drawn here, and cached UVs are
        /// left untouched.
        /// </summary>
        public override bool Add(System.Collections.Generic.IReadOnlyList<UnityEngine.Vector2Int> a)
        {
            return boxPacker.Build(a);
        }
        /// <summary>
        /// Repacks the whole atlas from scratch. Sizes are gathered in list order, so packer index
        /// j is the texture a[j]. On success the render texture is resized without keeping old
        /// pixels, each image is drawn at its rect, and UVs are refreshed only if the size changed.
        /// When the size is unchanged the old render texture is reused as is, so areas no image
        /// covers keep their previous pixels. On failure UTPackInfo says so and nothing is drawn.
        /// </summary>
        public override bool Add(System.Collections.Generic.IReadOnlyList<UnityEngine.Texture> a)
        {
            int num = a.Count;
            UnityEngine.Vector2Int[] array = new UnityEngine.Vector2Int[num];
            for (int i = 0; i < num; i++)
            {
                UnityEngine.Texture texture = a[i];
                array[i] = new UnityEngine.Vector2Int(texture.width, texture.height);
            }
            // The stopwatch covers two spans: packing time goes to UTPackInfo, and after the
            // restart before the draw loop, drawing plus UV refresh goes to UTDrawInfo.
            sw.Restart();
            // Cached UVs belong to the previous packing and are dropped before repacking.
            rects.Clear();
            if (boxPacker.Build(array))
            {
                sw.Stop();
                UTPackInfo = string.Format("pack success, cost:{0}ms", sw.ElapsedMilliseconds);
                bool isUpdateSize = RefreshRenderTexture(boxPacker.Width, boxPacker.Height, false);
                sw.Restart();
                for (int j = 0; j < num; j++)
                {
                    // .Value relies on the packer having a rect for every index it just built.
                    this.UTDrawTex(a[j], boxPacker.GetRect(j).Value);
                }
                if (isUpdateSize)
                {
                    RefreshUVDic();
                }
                sw.Stop();
                UTDrawInfo = string.Format("draw success, cost:{0}ms", sw.ElapsedMilliseconds);
                return true;
            }
            sw.Stop();
            UTPackInfo = "pack fail";
            return false;
        }
        /// <summary>
        /// Replaces _atlas with a new temporary render texture when there is none or its size
        /// differs from newWidth by newHeight, and returns whether it did. The new texture is
        /// cleared to black first. With isCopy, the old contents are drawn into pixel rect
        /// (0,0,oldWidth,oldHeight) before the old texture is released. Example: growing 256x256 to
        /// 512x256 with isCopy keeps the old image in the rect (0,0,256,256).
        /// </summary>
        private bool RefreshRenderTexture(int newWidth, int newHeight, bool isCopy)
        {
            // && binds tighter than ||, so with a non-null atlas the test reduces to width or
            // height differing.
            if (_atlas == null || (_atlas != null && _atlas.width != newWidth || _atlas.height != newHeight))
            {
                UnityEngine.RenderTexture renderTexture = _atlas;
                // Depth buffer 0. The texture goes back to Unity's pool through ReleaseTemporary,
                // either here on the next replacement or in Dispose.
                _atlas = UnityEngine.RenderTexture.GetTemporary(newWidth, newHeight, 0);
                // The contents of a fresh temporary render texture are not defined, so it is
                // filled from blackTexture before anything is drawn into it.
                UnityEngine.Graphics.Blit(UnityEngine.Texture2D.blackTexture, _atlas);
                if (renderTexture != null)
                {
                    if (isCopy)
                    {
                        this.UTDrawTex(renderTexture, new UnityEngine.RectInt(0, 0, renderTexture.width, renderTexture.height));
                    }
                    // Released only after the copy, since the draw above still reads from it.
                    UnityEngine.RenderTexture.ReleaseTemporary(renderTexture);
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Reserves space for one image without drawing it. When the packer's size changed, the
        /// render texture is grown with its old pixels kept, and UVs are refreshed. Returns the
        /// packer's index, or -1 with the status strings left as they were when the size does not
        /// fit.
        /// </summary>
        public override int Add(UnityEngine.Vector2Int novaTextureSize)
        {
            int num = boxPacker.Add(novaTextureSize);
            if (num >= 0)
            {
                bool isUpdateSize = RefreshRenderTexture(boxPacker.Width, boxPacker.Height, true);
                // Status text shows Count followed by the rect of index Count - 1.
                UTPackInfo = "add success at:" + boxPacker.Count + boxPacker.GetRect(boxPacker.Count - 1);
                UTDrawInfo = "";
                if (isUpdateSize)
                {
                    RefreshUVDic();
                }
                return num;
            }
            return -1;
        }
        /// <summary>
        /// Adds and draws one texture. An atlas that has no texture yet first gets a square of
        /// InitialSize. The image is then drawn at the index the packer returned, and cached UVs
        /// are recomputed only if the atlas size changed. Returns that index, or -1 with "add fail"
        /// in UTPackInfo.
        /// </summary>
        public override int Add(UnityEngine.Texture a)
        {
            if (_atlas == null)
            {
                int num = (int)boxPacker.InitialSize;
                RefreshRenderTexture(num, num, false);
            }
            UnityEngine.Vector2Int novaTextureSize = new UnityEngine.Vector2Int(a.width, a.height);
            int num2 = boxPacker.Add(novaTextureSize);
            if (num2 >= 0)
            {
                bool isUpdateSize = RefreshRenderTexture(boxPacker.Width, boxPacker.Height, true);
                UTPackInfo = "add success at:" + boxPacker.Count + boxPacker.GetRect(boxPacker.Count - 1);
                UTDrawInfo = "";
                // Drawn after the resize, so the rect lies inside the texture being written.
                this.UTDrawTex(a, boxPacker.GetRect(num2).Value);
                if (isUpdateSize)
                {
                    RefreshUVDic();
                }
                return num2;
            }
            UTPackInfo = "add fail";
            UTDrawInfo = "";
            return -1;
        }
        /// <summary>
        /// Redraws an existing packed slot with new contents. The rect stays as the packer stored
        /// it; a texture of another size only triggers a warning and is still drawn into that rect.
        /// Returns false for a null texture or an index with no rect in the packer.
        /// </summary>
        public override bool Set(int a, UnityEngine.Texture b)
        {
            if (b != null)
            {
                UnityEngine.RectInt? rectInt = boxPacker.GetRect(a);
                if (rectInt != null)
                {
                    if (rectInt.Value.width != b.width || rectInt.Value.height != b.height)
                    {
                        UnityEngine.Debug.LogWarning(string.Format("装箱矩形:{0}>{1} 与绘制图片的大小 {2}*{3} 不一致", new object[]
                        {
                            a,
                            rectInt,
                            rectInt.Value.width,
                            b.width
                        }));
                    }
                    return this.UTDrawTex(b, rectInt.Value);
                }
            }
            return false;
        }
        /// <summary>
        /// Only frees the packer slot; the cached UV for a in rects and the pixels already drawn
        /// stay in place.
        /// </summary>
        public override bool Remove(int a)
        {
            return boxPacker.Remove(a);
        }
        /// <summary>
        /// Empties the layout and the UV cache but keeps the render texture and its pixels.
        /// </summary>
        public override void Reset()
        {
            rects.Clear();
            boxPacker.Clear();
        }
        /// <summary>
        /// Must run before any Blit-mode draw. Each call builds a new Material from the shader and
        /// replaces the shared one for all atlases.
        /// </summary>
        public static void Init(UnityEngine.Shader imageBlit)
        {
            TextureBlit = new UnityEngine.Material(imageBlit);
        }
        /// <summary>
        /// Returns null when the packer has no rect for instanceID. Example: pixel rect
        /// (64,128,32,32) in a 256x256 atlas gives UV (0.25,0.5,0.125,0.125).
        /// </summary>
        public UnityEngine.Rect? UTGetUV(int instanceID)
        {
            UnityEngine.RectInt? rectInt = boxPacker.GetRect(instanceID);
            if (rectInt != null)
            {
                UnityEngine.Rect value;
                // UVs are computed lazily and cached per id; a later resize must go through
                // RefreshUVDic so these cached fractions are recomputed.
                if (!rects.TryGetValue(instanceID, out value))
                {
                    UnityEngine.RectInt value2 = rectInt.Value;
                    rects[instanceID] = (value = new UnityEngine.Rect((float)value2.x / (float)_atlas.width, (float)value2.y / (float)_atlas.height, (float)value2.width / (float)_atlas.width, (float)value2.height / (float)_atlas.height));
                }
                return new UnityEngine.Rect?(value);
            }
            return null;
        }
        /// <summary>
        /// UV fractions are recomputed for the current atlas size before the base class refresh
        /// runs.
        /// </summary>
        protected override void RefreshUVDic()
        {
            this.RefreshRects();
            base.RefreshUVDic();
        }
        /// <summary>
        /// Recomputes each cached UV from the packer's current rect and the current atlas size; ids
        /// never requested through UTGetUV are not added.
        /// </summary>
        protected void RefreshRects()
        {
            cacheUpdateRects.Clear();
            foreach (System.Collections.Generic.KeyValuePair<int, UnityEngine.Rect> keyValuePair in rects)
            {
                cacheUpdateRects.Add(keyValuePair.Key);
            }
            foreach (int num in cacheUpdateRects)
            {
                // Value is read without a null check, so every cached id must still exist in the
                // packer. A removed id keeps its rect; Reset drops the cached UVs with the rects.
                UnityEngine.RectInt value = boxPacker.GetRect(num).Value;
                rects[num] = new UnityEngine.Rect((float)value.x / (float)_atlas.width, (float)value.y / (float)_atlas.height, (float)value.width / (float)_atlas.width, (float)value.height / (float)_atlas.height);
            }
        }
        /// <summary>
        /// Draws a texture into rectInt of the render texture. In Blit mode the rect becomes
        /// clip-space bounds x0=2x/W-1 and x1=2(x+width)/W-1, and likewise for y. A matrix scaling
        /// by (x1-x0, y1-y0) and offsetting by (x0, y0) is passed as _ImageMVP, after
        /// GetGPUProjectionMatrix with true adjusts it for rendering into a texture on the current
        /// graphics API. Example: x=64, width=32, W=256 gives x0=-0.5 and x1=-0.25, so m00=0.25 and
        /// m03=-0.5.
        /// </summary>
        private bool UTDrawTex(UnityEngine.Texture unityTexture, UnityEngine.RectInt rectInt)
        {
            if (GpuDrawType_ == DynamicAtlas.GpuDrawType.Blit)
            {
                float num = (float)rectInt.x * 2f / (float)_atlas.width - 1f;
                float num2 = (float)(rectInt.x + rectInt.width) * 2f / (float)_atlas.width - 1f;
                float num3 = (float)rectInt.y * 2f / (float)_atlas.height - 1f;
                float num4 = (float)(rectInt.y + rectInt.height) * 2f / (float)_atlas.height - 1f;
                UnityEngine.Matrix4x4 value = default(UnityEngine.Matrix4x4);
                value.m00 = num2 - num;
                value.m03 = num;
                value.m11 = num4 - num3;
                value.m13 = num3;
                // With m22 left at zero, every vertex gets z = -1 and w = 1.
                value.m23 = -1f;
                value.m33 = 1f;
                if (TextureBlit == null)
                {
                    throw new System.Exception("未初始化，请通过 RenderTextureAtlas.Init() 完成初始化");
                }
                TextureBlit.SetMatrix(PropID_ImageMVP, UnityEngine.GL.GetGPUProjectionMatrix(value, true));
                // Blit runs the material over _atlas; which pixels change depends on how the
                // shader uses _ImageMVP.
                UnityEngine.Graphics.Blit(unityTexture, _atlas, TextureBlit);
                return true;
            }
            if (GpuDrawType_ == DynamicAtlas.GpuDrawType.CopyTextures)
            {
                // Copies from the source's origin with the rect's width and height, so the source
                // must be at least that large; mip 0 and element 0 are used on both sides.
                UnityEngine.Graphics.CopyTexture(unityTexture, 0, 0, 0, 0, rectInt.width, rectInt.height, _atlas, 0, 0, rectInt.x, rectInt.y);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the render texture to the temporary pool after the base dispose has run.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (_atlas != null)
            {
                UnityEngine.RenderTexture.ReleaseTemporary(_atlas);
                _atlas = null;
            }
            rects = null;
            sw = null;
            UTPackInfo = null;
            UTDrawInfo = null;
        }
    }
    /// <summary>
    /// Keyed front end over a Texture2DAtlas built with the same name, packer type, format and
    /// pixels per unit; it adds no members of its own.
    /// </summary>
    public sealed class Texture2DDynamicAtlas<T> : KeyedDynamicAtlas<T>
    {
        public Texture2DDynamicAtlas(string name, DynamicAtlas.BOX_PACKER_TYPE boxPackerType = DynamicAtlas.BOX_PACKER_TYPE.GreedyCol, UnityEngine.TextureFormat format = UnityEngine.TextureFormat.RGBA32, int pixelsPerUnit = 100) : base(new Texture2DAtlas(name, boxPackerType, format, pixelsPerUnit), true)
        {
        }
    }
    /// <summary>
    /// Atlas stored in a Texture2D. It is laid out by boxPacker as in RenderTextureAtlas, but
    /// Texture2DAtlasBase caches its slots as Sprites instead of UV rects. Drawing uses
    /// Graphics.CopyTexture when DynamicAtlasExtensions.IsCopyTextureSupported is true, and
    /// otherwise SetPixels32 with Texture2D sources.
    /// </summary>
    public class Texture2DAtlas : Texture2DAtlasBase, DynamicAtlas.IRuntimeAtlas, System.IDisposable
    {
        private AtlasLayout.AtlasLayoutBase boxPacker;
        private System.Diagnostics.Stopwatch sw;
        public string UTPackInfo;
        public string UTDrawInfo;
        public AtlasLayout.AtlasLayoutBase Obf_a
        {
            get
            {
                return boxPacker;
            }
        }
        public override int Count
        {
            get
            {
                return boxPacker.Count;
            }
        }
        public override int Padding
        {
            get
            {
                return boxPacker.Padding;
            }
            set
            {
                boxPacker.Padding = value;
            }
        }
        public override DynamicAtlas.ATLAS_SIZE DefaultSize
        {
            get
            {
                return boxPacker.InitialSize;
            }
            set
            {
                boxPacker.InitialSize = value;
            }
        }
        public override DynamicAtlas.ATLAS_SIZE MaxSize
        {
            get
            {
                return boxPacker.MaxSize;
            }
            set
            {
                boxPacker.MaxSize = value;
            }
        }
        public Texture2DAtlas(string name, DynamicAtlas.BOX_PACKER_TYPE boxPackerType = DynamicAtlas.BOX_PACKER_TYPE.GreedyCol, UnityEngine.TextureFormat format = UnityEngine.TextureFormat.RGBA32, int pixelsPerUnit = 100) : base(name, format, pixelsPerUnit)
        {
            sw = new System.Diagnostics.Stopwatch();
            switch (boxPackerType)
            {
                case DynamicAtlas.BOX_PACKER_TYPE.DaViking:
                    boxPacker = new AtlasLayout.ShelfAtlasLayout();
                    break;
                case DynamicAtlas.BOX_PACKER_TYPE.MAX_RECT:
                    boxPacker = new DynamicAtlas.MaxRectsPacker();
                    break;
                case DynamicAtlas.BOX_PACKER_TYPE.GreedyCol:
                    boxPacker = new AtlasLayout.NodeAtlasLayout(true);
                    break;
                case DynamicAtlas.BOX_PACKER_TYPE.GreedyRow:
                    boxPacker = new AtlasLayout.NodeAtlasLayout(false);
                    break;
                case DynamicAtlas.BOX_PACKER_TYPE.Unity:
                    boxPacker = new DynamicAtlas.UnityPacker();
                    break;
            }
        }
        /// <summary>
        /// Layout only, as in RenderTextureAtlas; no Texture2D is created and the sprite cache is
        /// kept.
        /// </summary>
        public override bool Add(System.Collections.Generic.IReadOnlyList<UnityEngine.Vector2Int> a)
        {
            return boxPacker.Build(a);
        }
        /// <summary>
        /// Pack step run by Texture2DAtlasBase.Add after it has emptied the sprite cache. Draws
        /// with isNeedGraphicsBlitAPI false, so the CPU path writes every image first and uploads
        /// once with Apply at the end instead of once per image. result is true when the texture
        /// was created or resized, and only then are cached sprites refreshed.
        /// </summary>
        protected override bool Obf_RCD(System.Collections.Generic.IReadOnlyList<UnityEngine.Texture> a)
        {
            int num = a.Count;
            UnityEngine.Vector2Int[] array = new UnityEngine.Vector2Int[num];
            for (int i = 0; i < num; i++)
            {
                UnityEngine.Texture texture = a[i];
                array[i] = new UnityEngine.Vector2Int(texture.width, texture.height);
            }
            sw.Restart();
            if (boxPacker.Build(array))
            {
                sw.Stop();
                UTPackInfo = string.Format("pack success, cost:{0}ms", sw.ElapsedMilliseconds);
                bool result = this.RefreshAtlasSize(boxPacker.Width, boxPacker.Height, false);
                sw.Restart();
                bool isSupportGraphicsBlitBackToTexture2D = DynamicAtlasExtensions.IsCopyTextureSupported;
                for (int j = 0; j < num; j++)
                {
                    UnityEngine.RectInt value = boxPacker.GetRect(j).Value;
                    this.UTDrawTex(a[j], value, false);
                }
                // With copy support UTDrawTex already wrote on the GPU, so the upload is needed
                // only on the SetPixels32 path.
                if (!isSupportGraphicsBlitBackToTexture2D)
                {
                    _atlas.Apply();
                }
                if (result)
                {
                    RefreshUVDic();
                }
                sw.Stop();
                UTDrawInfo = string.Format("draw success, cost:{0}ms, gpu:{1}", sw.ElapsedMilliseconds, isSupportGraphicsBlitBackToTexture2D);
                return true;
            }
            sw.Stop();
            UTPackInfo = "pack fail";
            return false;
        }
        /// <summary>
        /// Reserves a slot without drawing. The texture is created at InitialSize first when
        /// missing, then grown with old pixels copied when the packer's size changed. On failure
        /// UTPackInfo reports it and -1 is returned.
        /// </summary>
        public override int Add(UnityEngine.Vector2Int novaTextureSize)
        {
            if (_atlas == null)
            {
                int num = (int)boxPacker.InitialSize;
                this.RefreshAtlasSize(num, num, false);
            }
            int num2 = boxPacker.Add(novaTextureSize);
            if (num2 >= 0)
            {
                bool flag = this.RefreshAtlasSize(boxPacker.Width, boxPacker.Height, true);
                UTPackInfo = "add success at:" + boxPacker.Count + boxPacker.GetRect(boxPacker.Count - 1);
                UTDrawInfo = "";
                if (flag)
                {
                    RefreshUVDic();
                }
                return num2;
            }
            UTPackInfo = "add fail";
            UTDrawInfo = "";
            return -1;
        }
        /// <summary>
        /// Same flow as Add(Vector2Int), plus drawing the texture at its new rect with
        /// isNeedGraphicsBlitAPI true, so on the CPU path the atlas is uploaded right after this
        /// one image.
        /// </summary>
        public override int Add(UnityEngine.Texture a)
        {
            if (_atlas == null)
            {
                int num = (int)boxPacker.InitialSize;
                this.RefreshAtlasSize(num, num, false);
            }
            UnityEngine.Vector2Int novaTextureSize = new UnityEngine.Vector2Int(a.width, a.height);
            int num2 = boxPacker.Add(novaTextureSize);
            if (num2 >= 0)
            {
                bool flag = this.RefreshAtlasSize(boxPacker.Width, boxPacker.Height, true);
                UTPackInfo = "add success at:" + boxPacker.Count + boxPacker.GetRect(boxPacker.Count - 1);
                UTDrawInfo = "";
                this.UTDrawTex(a, boxPacker.GetRect(num2).Value, true);
                if (flag)
                {
                    RefreshUVDic();
                }
                return num2;
            }
            UTPackInfo = "add fail";
            UTDrawInfo = "";
            return -1;
        }
        /// <summary>
        /// Drops the cached Sprite for a only when the packer accepted the removal; the pixels stay
        /// in the texture.
        /// </summary>
        public override bool Remove(int a)
        {
            if (boxPacker.Remove(a))
            {
                UTSprites_Remove(a);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Slot count used by UTSprites_Get to bound the index, taken from the packer.
        /// </summary>
        protected override int Obf_sCD()
        {
            return boxPacker.Count;
        }
        /// <summary>
        /// Destroys cached sprites and empties the layout; the Texture2D itself is kept.
        /// </summary>
        public override void Reset()
        {
            UTSprites_ClearCache();
            boxPacker.Clear();
        }
        /// <summary>
        /// Pixel rect of slot a, converted by DynamicAtlasExtensions.ToRect, or null when the
        /// packer has none; Sprites are cut from this rect.
        /// </summary>
        protected override UnityEngine.Rect? Obf_SCD(int a)
        {
            UnityEngine.RectInt? rectInt = boxPacker.GetRect(a);
            if (rectInt != null)
            {
                return new UnityEngine.Rect?(DynamicAtlasExtensions.ToRect(rectInt.Value));
            }
            return null;
        }
        /// <summary>
        /// The null-conditional call skips Release when boxPacker is already null, as after an
        /// earlier Dispose.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            boxPacker?.Release();
            boxPacker = null;
            sw = null;
            UTPackInfo = null;
            UTDrawInfo = null;
        }
    }
    /// <summary>
    /// Shared base for Texture2D atlases. It keeps the format, the pixels per unit and a cache of
    /// Sprites per slot index, and it does the drawing and resizing. Subclasses supply packing
    /// (Obf_RCD), the slot count (Obf_sCD) and each slot's pixel rect (Obf_SCD).
    /// </summary>
    public abstract class Texture2DAtlasBase : DynamicAtlas.RuntimeAtlasBase<UnityEngine.Texture2D>
    {
        /// <summary>
        /// Sprites are created on first request by UTSprites_Get and destroyed when the cache is
        /// cleared, their slot is removed or their rect changes.
        /// </summary>
        protected System.Collections.Generic.Dictionary<int, UnityEngine.Sprite> UTSprites;
        public readonly UnityEngine.TextureFormat Format;
        public readonly int PixelsPerUnit = 100;
        public Texture2DAtlasBase(string name, UnityEngine.TextureFormat format = UnityEngine.TextureFormat.RGBA32, int pixelsPerUnit = 100) : base(name)
        {
            Format = format;
            PixelsPerUnit = pixelsPerUnit;
            UTSprites = new System.Collections.Generic.Dictionary<int, UnityEngine.Sprite>();
        }
        /// <summary>
        /// Cached sprites are destroyed before repacking, because any slot's rect may move.
        /// </summary>
        public override bool Add(System.Collections.Generic.IReadOnlyList<UnityEngine.Texture> a)
        {
            UTSprites_ClearCache();
            return Obf_RCD(a);
        }
        /// <summary>
        /// Destroys each cached Sprite object before emptying the dictionary; only the Sprites go,
        /// never the atlas texture.
        /// </summary>
        protected void UTSprites_ClearCache()
        {
            foreach (System.Collections.Generic.KeyValuePair<int, UnityEngine.Sprite> keyValuePair in UTSprites)
            {
                UnityEngine.Object.Destroy(keyValuePair.Value);
            }
            UTSprites.Clear();
        }
        /// <summary>
        /// Redraws an existing slot at its rect converted back to RectInt. No size warning is
        /// logged here, and the CPU path uploads immediately.
        /// </summary>
        public override bool Set(int a, UnityEngine.Texture b)
        {
            if (b != null)
            {
                UnityEngine.Rect? rect = Obf_SCD(a);
                if (rect != null)
                {
                    return this.UTDrawTex(b, DynamicAtlasExtensions.ToRectInt(rect.Value), true);
                }
            }
            return false;
        }
        /// <summary>
        /// Writes a source texture into rectInt of the atlas. With copy support, the GPU copy takes
        /// the rect's width and height from the source's origin. Otherwise only Texture2D sources
        /// work: all of the source's pixels go through SetPixels32, so the source must be readable
        /// and its pixel count must match the rect. Apply uploads only when isNeedGraphicsBlitAPI
        /// is true. A source that is not a Texture2D on that path logs a warning and returns false.
        /// </summary>
        protected bool UTDrawTex(UnityEngine.Texture unityTexture, UnityEngine.RectInt rectInt, bool isNeedGraphicsBlitAPI)
        {
            if (DynamicAtlasExtensions.IsCopyTextureSupported)
            {
                UnityEngine.Graphics.CopyTexture(unityTexture, 0, 0, 0, 0, rectInt.width, rectInt.height, _atlas, 0, 0, rectInt.x, rectInt.y);
                return true;
            }
            UnityEngine.Texture2D texture2D = unityTexture as UnityEngine.Texture2D;
            if (texture2D != null)
            {
                this._atlas.SetPixels32(rectInt.x, rectInt.y, rectInt.width, rectInt.height, texture2D.GetPixels32());
                if (isNeedGraphicsBlitAPI)
                {
                    _atlas.Apply();
                }
                return true;
            }
            UnityEngine.Debug.LogWarning("DynamicAtlas >Texture2D类型的图集，无法使用 Graphics.CopyTexture 时，只支持传入 Texture2D 类型");
            return false;
        }
        /// <summary>
        /// Creates the atlas when missing, or replaces it with a texture of the new size; returns
        /// true in both cases and false when the size already matches. With isCopy the overlap of
        /// the old and new sizes is copied to the origin. For example, 256x256 to 512x256 copies
        /// the 256x256 block at (0,0), and 512x256 to 256x256 keeps only the left 256x256. Cached
        /// Sprites refer to the old texture, so the cache is cleared once that texture is
        /// destroyed.
        /// </summary>
        protected bool RefreshAtlasSize(int newWidth, int newHeight, bool isCopy)
        {
            if (_atlas == null)
            {
                _atlas = new UnityEngine.Texture2D(newWidth, newHeight, Format, false);
                _atlas.filterMode = this.FilterMode;
                _atlas.Apply();
                return true;
            }
            if (_atlas.width != newWidth || _atlas.height != newHeight)
            {
                UnityEngine.Texture2D texture2D = new UnityEngine.Texture2D(newWidth, newHeight, Format, false);
                texture2D.filterMode = this.FilterMode;
                texture2D.Apply();
                if (isCopy)
                {
                    int val = UnityEngine.Mathf.Min(_atlas.width, newWidth);
                    int val2 = UnityEngine.Mathf.Min(_atlas.height, newHeight);
                    if (DynamicAtlasExtensions.IsCopyTextureSupported)
                    {
                        UnityEngine.Graphics.CopyTexture(_atlas, 0, 0, 0, 0, val, val2, texture2D, 0, 0, 0, 0);
                    }
                    else
                    {
                        texture2D.SetPixels(0, 0, val, val2, _atlas.GetPixels(0, 0, val, val2));
                        texture2D.Apply();
                    }
                }
                UnityEngine.Object.Destroy(_atlas);
                _atlas = texture2D;
                UTSprites_ClearCache();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the Sprite for a slot, creating and caching it on first request. It uses pivot
        /// at the bottom-left (Vector2.zero), the atlas's PixelsPerUnit, no extrusion and a tight
        /// mesh. Returns null for an index outside 0..Obf_sCD()-1 or one without a rect; a null
        /// result is not cached, so a later call tries again.
        /// </summary>
        public UnityEngine.Sprite UTSprites_Get(int index)
        {
            if (index >= 0 && index < Obf_sCD())
            {
                UnityEngine.Sprite sprite;
                if (!UTSprites.TryGetValue(index, out sprite))
                {
                    UnityEngine.Rect? rect = Obf_SCD(index);
                    if (rect != null)
                    {
                        sprite = (UTSprites[index] = UnityEngine.Sprite.Create(_atlas, rect.Value, UnityEngine.Vector2.zero, (float)PixelsPerUnit, 0u, UnityEngine.SpriteMeshType.Tight));
                    }
                }
                return sprite;
            }
            return null;
        }
        /// <summary>
        /// Sprites are updated before the base class refresh runs.
        /// </summary>
        protected override void RefreshUVDic()
        {
            this.UTSprites_UpdateRect();
            base.RefreshUVDic();
        }
        /// <summary>
        /// Rebuilds only cached Sprites whose slot rect differs from their own rect; a slot that
        /// now has no rect keeps its old Sprite. After a resize in RefreshAtlasSize the cache is
        /// already empty, so this loop does nothing and UTSprites_Get rebuilds Sprites on demand.
        /// </summary>
        protected void UTSprites_UpdateRect()
        {
            // The pairs are copied out first, since the dictionary is written in the loop.
            foreach (System.Collections.Generic.KeyValuePair<int, UnityEngine.Sprite> keyValuePair in new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, UnityEngine.Sprite>>(UTSprites))
            {
                UnityEngine.Rect? rect = Obf_SCD(keyValuePair.Key);
                if (rect != null)
                {
                    if (!rect.Value.Equals(keyValuePair.Value.rect))
                    {
                        UnityEngine.Object.Destroy(keyValuePair.Value);
                        UTSprites[keyValuePair.Key] = UnityEngine.Sprite.Create(_atlas, rect.Value, UnityEngine.Vector2.zero, (float)PixelsPerUnit, 0u, UnityEngine.SpriteMeshType.Tight);
                    }
                }
            }
        }
        /// <summary>
        /// Does nothing when no Sprite has been created for index.
        /// </summary>
        public void UTSprites_Remove(int index)
        {
            UnityEngine.Sprite sprite;
            if (UTSprites.TryGetValue(index, out sprite))
            {
                UnityEngine.Object.Destroy(sprite);
                UTSprites.Remove(index);
            }
        }
        /// <summary>
        /// Sprites are destroyed before the texture they point at.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            this.UTSprites_ClearCache();
            UTSprites = null;
            if (_atlas != null)
            {
                UnityEngine.Object.Destroy(_atlas);
                _atlas = null;
            }
        }
        /// <summary>
        /// Obf_RCD packs and draws a full list, Obf_sCD gives the slot count, and Obf_SCD gives a
        /// slot's pixel rect or null; UTSprites_Get and UTSprites_UpdateRect rely on these three.
        /// </summary>
        protected abstract bool Obf_RCD(System.Collections.Generic.IReadOnlyList<UnityEngine.Texture> textures);
        protected abstract int Obf_sCD();
        protected abstract UnityEngine.Rect? Obf_SCD(int index);
    }
    /// <summary>
    /// Atlas that leaves layout and drawing to Texture2D.PackTextures. Only whole lists of
    /// Texture2D can be packed; the single-image Add, the size-only Add and Remove log an error and
    /// fail. Slot rects are kept in uvRects as pixel rects.
    /// </summary>
    public sealed class Texture2DAtlas_Native : Texture2DAtlasBase
    {
        private UnityEngine.Rect[] uvRects;
        private System.Diagnostics.Stopwatch packUTSW;
        public string UTPackInfo;
        /// <summary>
        /// Backing field for Padding, passed to PackTextures as the padding.
        /// </summary>
        private int atlasSize;
        private DynamicAtlas.ATLAS_SIZE atlasMinSize;
        private DynamicAtlas.ATLAS_SIZE atlasMaxSize;
        /// <summary>
        /// Padding 1, start size SIZE_256 and limit SIZE_4096 are set through the overridden
        /// properties, so they land in this class's fields.
        /// </summary>
        public Texture2DAtlas_Native(string name, UnityEngine.TextureFormat format = UnityEngine.TextureFormat.RGBA32, int pixelsPerUnit = 100) : base(name, format, pixelsPerUnit)
        {
            this.Padding = 1;
            this.DefaultSize = DynamicAtlas.ATLAS_SIZE.SIZE_256;
            this.MaxSize = DynamicAtlas.ATLAS_SIZE.SIZE_4096;
            packUTSW = new System.Diagnostics.Stopwatch();
        }
        /// <summary>
        /// Slots exist only after a successful pack; before that, or after Reset, Count is 0.
        /// </summary>
        public override int Count
        {
            get
            {
                return uvRects != null ? uvRects.Length : 0;
            }
        }
        public override int Padding
        {
            get
            {
                return atlasSize;
            }
            set
            {
                atlasSize = value;
            }
        }
        public override DynamicAtlas.ATLAS_SIZE DefaultSize
        {
            get
            {
                return atlasMinSize;
            }
            set
            {
                atlasMinSize = value;
            }
        }
        public override DynamicAtlas.ATLAS_SIZE MaxSize
        {
            get
            {
                return atlasMaxSize;
            }
            set
            {
                atlasMaxSize = value;
            }
        }
        /// <summary>
        /// Layout without images is not possible with PackTextures, so this logs an error and
        /// returns false.
        /// </summary>
        public override bool Add(System.Collections.Generic.IReadOnlyList<UnityEngine.Vector2Int> a)
        {
            UnityEngine.Debug.LogError("DynamicAtlas > Texture2D.PackTextures 不支持装空箱");
            return false;
        }
        /// <summary>
        /// The atlas is first set to a DefaultSize square without copying old pixels. PackTextures
        /// then grows it as needed up to MaxSize and fills it. UVs are refreshed only when the
        /// final size differs from that start size. A null result, or a list with any non-Texture2D
        /// entry, returns false.
        /// </summary>
        protected override bool Obf_RCD(System.Collections.Generic.IReadOnlyList<UnityEngine.Texture> a)
        {
            // PackTextures only takes an array of Texture2D, so the list is copied into one; any
            // other texture type falls through to the warning.
            UnityEngine.Texture2D[] array = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OfType<UnityEngine.Texture2D>(a));
            if (array.Length == a.Count)
            {
                int num = (int)this.DefaultSize;
                this.RefreshAtlasSize(num, num, false);
                packUTSW.Restart();
                // Padding is passed as padding between packed images; PackTextures returns UVs as
                // fractions of the final size.
                this.uvRects = _atlas.PackTextures(array, this.Padding, (int)this.MaxSize);
                packUTSW.Stop();
                UTPackInfo = string.Format("pack & draw success, cost:{0}ms", packUTSW.ElapsedMilliseconds);
                if (this.uvRects != null)
                {
                    int width = _atlas.width;
                    int height = _atlas.height;
                    for (int i = 0; i < this.uvRects.Length; i++)
                    {
                        UnityEngine.Rect rect = this.uvRects[i];
                        // Example: a returned (0.5, 0, 0.25, 0.25) in a 512x512 atlas becomes the
                        // pixel rect (256, 0, 128, 128), the unit Obf_SCD hands to Sprite.Create.
                        this.uvRects[i] = new UnityEngine.Rect(rect.x * (float)width, rect.y * (float)height, rect.width * (float)width, rect.height * (float)height);
                    }
                    // Compared with the start size num rather than the size before this call,
                    // since the atlas was just set to num by num.
                    if (_atlas.width != num || _atlas.height != num)
                    {
                        RefreshUVDic();
                    }
                    return true;
                }
            }
            else
            {
                UnityEngine.Debug.LogWarning("DynamicAtlas > Texture2DAtlas_Native图集，无法使用 Graphics.CopyTexture 时，只支持传入 Texture2D 类型");
            }
            return false;
        }
        public override int Add(UnityEngine.Vector2Int novaTextureSize)
        {
            UnityEngine.Debug.LogError("not support");
            return -1;
        }
        public override int Add(UnityEngine.Texture a)
        {
            UnityEngine.Debug.LogError("not support");
            return -1;
        }
        public override bool Remove(int a)
        {
            UnityEngine.Debug.LogError("not support");
            return false;
        }
        /// <summary>
        /// Drops sprites and slot rects; the packed texture and its pixels remain.
        /// </summary>
        public override void Reset()
        {
            UTSprites_ClearCache();
            uvRects = null;
        }
        protected override int Obf_sCD()
        {
            return this.Count;
        }
        /// <summary>
        /// Bounds are checked here, so an out-of-range index, or any index before a successful
        /// pack, gives null.
        /// </summary>
        protected override UnityEngine.Rect? Obf_SCD(int a)
        {
            if (uvRects != null && a >= 0 && a < uvRects.Length)
            {
                return new UnityEngine.Rect?(uvRects[a]);
            }
            return null;
        }
        /// <summary>
        /// The base Dispose destroys the sprites and the texture; this only drops the rect array,
        /// the stopwatch and the status text.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            uvRects = null;
            packUTSW = null;
            UTPackInfo = null;
        }
    }
}
