/*
 * Runtime atlas over one Texture2D in a single texture format: a layout object chooses every
 * position, and GPU copies place the pixels. Texture adds first ask the layout for space, then
 * resize the texture to the layout's size while keeping old pixels at the same coordinates, then
 * copy the source into its rect. UVs are computed lazily per index and cached in _uvDic. When the
 * texture size changes, the cache is recomputed and the base refresh action is raised. Remove and
 * Reset only touch the layout and the cache, not the pixels.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DynamicAtlas.RUN_TIME_ABLE.Atlas
{
    /// <summary>
    /// 支持所有压缩格式的动态图集
    /// </summary>
    public class CompressedRuntimeAtlas : RuntimeAtlasBase<Texture2D>, IRuntimeAtlas, System.IDisposable
    {
        /// <summary>
        /// Chosen once in the constructor; new atlas textures use it, and Texture2D sources must
        /// match it.
        /// </summary>
        TextureFormat _format;
        AtlasLayout.AtlasLayoutBase _packer;
        /// <summary>
        /// UV cache keyed by layout index; GetUV fills entries on demand, and they are only valid
        /// for the current atlas size.
        /// </summary>
        Dictionary<int, Rect> _uvDic = new Dictionary<int, Rect>();

        public AtlasLayout.AtlasLayoutBase Packer => _packer;

        /// <summary>
        /// Count, Padding and both sizes live in the layout; these members only forward to it.
        /// </summary>
        public override int Count => _packer.Count;

        public override int Padding
        {
            get => _packer.Padding;
            set => _packer.Padding = value;
        }

        public override DynamicAtlas.ATLAS_SIZE DefaultSize
        {
            get => _packer.InitialSize;
            set => _packer.InitialSize = value;
        }

        public override DynamicAtlas.ATLAS_SIZE MaxSize
        {
            get => _packer.MaxSize;
            set => _packer.MaxSize = value;
        }

        /// <summary>
        /// Scratch list for RefreshUVs, kept as a field so the same list is reused between calls.
        /// </summary>
        List<int> _delays = new List<int>();

        public CompressedRuntimeAtlas(string name, DynamicAtlas.BOX_PACKER_TYPE boxPackerType = DynamicAtlas.BOX_PACKER_TYPE.GreedyCol) : base(name)
        {
            _format = Obf_H.DynamicAtlasUtility.GetAtlasTextureFormat();
            // Maps each packer type to a layout; GreedyCol and GreedyRow share NodeAtlasLayout
            // with a true or false flag.
            switch (boxPackerType)
            {
                case DynamicAtlas.BOX_PACKER_TYPE.DaViking:
                    _packer = new AtlasLayout.ShelfAtlasLayout();
                    break;
                case DynamicAtlas.BOX_PACKER_TYPE.MAX_RECT:
                    _packer = new MaxRectsPacker();
                    break;
                case DynamicAtlas.BOX_PACKER_TYPE.GreedyCol:
                    _packer = new AtlasLayout.NodeAtlasLayout(true);
                    break;
                case DynamicAtlas.BOX_PACKER_TYPE.GreedyRow:
                    _packer = new AtlasLayout.NodeAtlasLayout(false);
                    break;
                case DynamicAtlas.BOX_PACKER_TYPE.Unity:
                    _packer = new UnityPacker();
                    break;
            }
            _uvDic = new Dictionary<int, Rect>();
            Debug.Log($"[CompressedTextureAtlas] {name} created with format: {_format}");
        }

        public override bool Add(IReadOnlyList<Vector2Int> list)
        {
            // A full pack moves every rect, and the atlas takes the packed size, as Add(textures) does.
            _uvDic.Clear();
            // Build lays out all sizes at once; this overload only reserves positions and copies
            // no pixels.
            if (Packer.Build(list))
            {
                // RefreshUVDic runs only when a new texture was made; since the cache was just
                // emptied, this mainly raises the base refresh action.
                if (RefreshAtlas(Packer.Width, Packer.Height))
                {
                    RefreshUVDic();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 添加多个贴图到图集
        /// </summary>
        public override bool Add(IReadOnlyList<Texture> textures)
        {
            int count = textures.Count;
            Vector2Int[] sizes = new Vector2Int[count];
            for (int i = 0; i < count; ++i)
            {
                sizes[i] = new Vector2Int(textures[i].width, textures[i].height);
            }
            _uvDic.Clear();
            if (Packer.Build(sizes))
            {
                // 强制将图集更新为打包后的大小
                bool isChange = RefreshAtlas(Packer.Width, Packer.Height);
                for (int i = 0; i < count; ++i)
                {
                    // The loop index i serves as the layout index for textures[i].
                    var rect = Packer.GetRect(i).Value;
                    // 实际图集应都与贴图大小匹配
                    CopyTextureToAtlas(textures[i], rect, textures[i].width, textures[i].height);
                }
                // 更新uv集
                if (isChange)
                {
                    RefreshUVDic();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 强制将图集更新为指定大小
        /// </summary>
        bool RefreshAtlas(int width, int height)
        {
            // A new texture is made when none exists or the size differs; otherwise the current
            // texture is kept and the method returns false.
            if (_atlas == null || _atlas.width != width || _atlas.height != height)
            {
                // 如果尺寸不匹配，创建新的图集
                var oldAtlas = _atlas;
                // No mip chain is created, so every copy only touches mip 0.
                _atlas = new Texture2D(width, height, _format, false);
                if (oldAtlas != null)
                {
                    // Rects already placed keep their positions when the atlas grows, so their
                    // pixels are carried over before the old texture goes.
                    Graphics.CopyTexture(oldAtlas, 0, 0, 0, 0, Mathf.Min(oldAtlas.width, width), Mathf.Min(oldAtlas.height, height), _atlas, 0, 0, 0, 0);
                    // The old texture is destroyed only after its pixels were copied. Growing from
                    // 256x256 to 512x256, for example, copies the whole 256x256 block to the
                    // origin.
                    UnityEngine.Object.Destroy(oldAtlas);
                }
                Debug.Log($"[CompressedTextureAtlas] Created {width}x{height} atlas, format: {_format}");
                return true;
            }
            return false;
        }

        public override int Add(Vector2Int size)
        {
            // Only reserves space; any negative index from the layout becomes -1.
            int index = Packer.Add(size);
            if (index >= 0)
            {
                if (RefreshAtlas(Packer.Width, Packer.Height))
                {
                    RefreshUVDic();
                }
                return index;
            }
            return -1;
        }

        /// <summary>
        /// 添加单个贴图到图集
        /// </summary>
        public override int Add(Texture texture)
        {
            // The first texture add creates a square InitialSize texture, so a texture exists
            // before the layout is asked for space.
            if (_atlas == null)
            {
                int size = (int)Packer.InitialSize;
                RefreshAtlas(size, size);
            }

            // 尝试找到能容纳该贴图的空间
            Vector2Int size2 = new Vector2Int(texture.width, texture.height);
            int index = Packer.Add(size2);
            if (index >= 0)
            {
                // The layout may have grown while placing the rect, so the texture is resized
                // before the copy.
                bool isChange = RefreshAtlas(Packer.Width, Packer.Height);
                // 拷贝贴图到图集
                var rect = Packer.GetRect(index).Value;
                if (!CopyTextureToAtlas(texture, rect, size2.x, size2.y))
                {
                    // 拷贝失败时回滚分配
                    Debug.LogError($"[CompressedTextureAtlas] CopyTexture failed for texture: {texture.name}");
                    // Freeing the index stops the layout from holding space with no pixels behind
                    // it. A texture resized just above keeps its new size.
                    Packer.Remove(index);
                    return -1;
                }
                // 如果尺寸变化，拷贝成功之后，再更新uv集
                if (isChange)
                {
                    RefreshUVDic();
                }
                return index;
            }
            
            return -1;
        }

        public override bool Set(int index, Texture texture)
        {
            if (texture != null)
            {
                var rect = Packer.GetRect(index);
                if (rect.HasValue)
                {
                    return CopyTextureToAtlas(texture, rect.Value, texture.width, texture.height);
                }
            }
            return false;
        }

        public override bool Remove(int index)
        {
            if (Packer.Remove(index))
            {
                // Drops the cached UV along with the slot.
                _uvDic.Remove(index);
                return true;
            }
            return false;
        }

        public override void Reset()
        {
            // The texture and its pixels are kept; only the layout and the UV cache are emptied.
            Packer.Clear();
            _uvDic.Clear();
        }

        public Rect? GetUV(int index)
        {
            Rect? rtRet = null;
            var tmpRect = Packer.GetRect(index);
            if (tmpRect.HasValue)
            {
                Rect frameValue;
                // UVs are normalised by the current atlas size; e.g. rect (64,32,64,32) in a
                // 256x128 atlas gives (0.25, 0.25, 0.25, 0.25).
                if (!_uvDic.TryGetValue(index, out frameValue))
                {
                    var rect = tmpRect.Value;
                    var rtValue = new Rect(
                                (float)rect.x / (float)_atlas.width,
                                (float)rect.y / (float)_atlas.height,
                                (float)rect.width / (float)_atlas.width,
                                (float)rect.height / (float)_atlas.height
                            );
                    _uvDic[index] = rtValue;
                    frameValue = rtValue;
                }
                rtRet = frameValue;
            }
            return rtRet;
        }

        // 刷新uv集
        protected override void RefreshUVDic()
        {
            // Cached UVs are recomputed before the base raises RefreshAction, so listeners see
            // values for the new size.
            RefreshUVs();
            base.RefreshUVDic();
        }

        #region 私有方法

        // 按当前图集大小重新计算已缓存的uv
        void RefreshUVs()
        {
            // Keys are copied out first so the dictionary is not written to while it is being
            // enumerated.
            _delays.Clear();
            foreach (var pair in _uvDic)
            {
                _delays.Add(pair.Key);
            }
            foreach (var delay in _delays)
            {
                // Value throws if a cached index has no rect, so every cached key must still be
                // placed in the layout.
                var rect = Packer.GetRect(delay).Value;
                _uvDic[delay] = new Rect(
                    (float)rect.x / (float)_atlas.width,
                    (float)rect.y / (float)_atlas.height,
                    (float)rect.width / (float)_atlas.width,
                    (float)rect.height / (float)_atlas.height
                );
            }
        }

        /// <summary>
        /// 将贴图拷贝到图集指定位置
        /// 关键：只拷贝实际尺寸的贴图，不缩放
        /// </summary>
        bool CopyTextureToAtlas(Texture source, RectInt destRect, int width, int height)
        {
            // Copies mip 0, element 0, of a width x height block from the source's origin to
            // destRect's x and y at 1:1. destRect's own size is not read.
            try
            {
                // 强制检查格式一致性
                var texture2D = source as Texture2D;
                // Only Texture2D sources are checked here; other texture types are copied without
                // this check.
                if (texture2D != null && texture2D.format != _format)
                {
                    Debug.LogWarning($"[CompressedTextureAtlas] Format mismatch: source={texture2D.format}, atlas={_format}, texture={source.name}. " +
                                   $"This usually happens in Editor with platform-specific texture settings.");
                    // 如果不匹配，不要强行拷贝，会导致渲染异常
                    return false;
                }

                // 直接拷贝贴图，保持原始尺寸
                Graphics.CopyTexture(
                    source, 0, 0,
                    0, 0,
                    width, height,
                    _atlas, 0, 0,
                    destRect.x, destRect.y
                );

                return true;
            }
            catch (System.Exception e)
            {
                // Any exception from the copy becomes a false return, which Add(texture) answers
                // by freeing the slot.
                Debug.LogError($"[CompressedTextureAtlas] CopyTexture failed: {e.Message}");
                return false;
            }
        }

        #endregion

        #region IDisposable

        public override void Dispose()
        {
            // Unregisters from the manager before the texture is destroyed; afterwards _uvDic is
            // null, so the atlas cannot be used again.
            base.Dispose();
            if (_atlas != null)
            {
                UnityEngine.Object.Destroy(_atlas);
                _atlas = null;
            }
            _uvDic = null;
        }

        #endregion
    }
}
