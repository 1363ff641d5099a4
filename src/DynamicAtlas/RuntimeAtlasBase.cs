/*
 * Generic base for runtime atlases: it keeps the atlas texture in _atlas, the name and a refresh
 * callback, and declares the add, remove, set and reset operations that subclasses implement.
 * Creating an instance registers it with the DynamicAtlasManager singleton, and Dispose
 * unregisters it. RefreshUVDic is the hook subclasses call after a resize; the base part only
 * raises RefreshAction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DynamicAtlas
{
    // 运行时图集核心类
    public abstract class RuntimeAtlasBase<T> : IRuntimeAtlas, IDisposable where T : UnityEngine.Texture
    {
        /// <summary>
        /// Assigned by subclasses; null until one of them creates a texture.
        /// </summary>
        protected T _atlas;
        string _name;
        Action _refreshAction;

        public abstract int Count { get; }

        public abstract int Padding { get; set; }

        public abstract DynamicAtlas.ATLAS_SIZE DefaultSize { get; set; }

        public abstract DynamicAtlas.ATLAS_SIZE MaxSize { get; set; }

        public abstract bool Add(IReadOnlyList<Vector2Int> list);

        public abstract bool Add(IReadOnlyList<UnityEngine.Texture> textures);

        public abstract int Add(Vector2Int size);

        public abstract int Add(UnityEngine.Texture texture);

        public abstract bool Remove(int index);

        public abstract void Reset();

        public abstract bool Set(int index, UnityEngine.Texture texture);

        public T Atlas => _atlas;

        public UnityEngine.Texture Texture => _atlas;

        /// <summary>
        /// Width and Height both read 0 while no texture exists.
        /// </summary>
        public int Width => _atlas != null ? _atlas.width : 0;

        public int Height => _atlas != null ? _atlas.height : 0;

        public FilterMode FilterMode 
        {
            get => _filterMode;
            set => _filterMode = value;
        }

        public string Name => _name;

        FilterMode _filterMode = FilterMode.Bilinear;

        public RuntimeAtlasBase(string name)
        {
            _name = name;
            // This runs in the base constructor, so the atlas is registered before the subclass
            // constructor body has run.
            HappyEngine.Base.SingletonMonoBehaviour<DynamicAtlasManager>.Instance.RegisterAtlas(this);
        }

        /// <summary>
        /// 刷新UV集Action
        /// </summary>
        public Action RefreshAction { get => _refreshAction; set => _refreshAction = value; }

        protected virtual void RefreshUVDic()
        {
            // Subscribers learn of UV changes only through this call.
            _refreshAction?.Invoke();
        }

        public virtual void Dispose()
        {
            _name = null;
            HappyEngine.Base.SingletonMonoBehaviour<DynamicAtlasManager>.Instance.UnregisterAtlas(this);
        }
    }
}
