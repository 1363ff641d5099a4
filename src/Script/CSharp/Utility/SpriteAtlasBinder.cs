/*
 * Loads sprite atlases on demand through the resource manager and records which Images use each
 * atlas, so atlases can later be loaded again and their Images redrawn. Init must run first: it
 * hooks Unity's atlasRequested event and the Image atlas-registration callback. OnAtlasRequested
 * loads an atlas, hands it to Unity and records its name and callback. GetLoadedBoundAtlases lists
 * the loaded atlases that have registered Images. ReloadAtlases reloads that list, dirties each
 * live Image and replays the stored callback.
 */
using System.Collections.Generic;
using HappyEngine;
using HappyEngine.Base;
using HappyEngine.Runtime.NewRuntimeSystem;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace Script.CSharp.Utility
{
    public class SpriteAtlasBinder : Singleton<SpriteAtlasBinder>
    {
        // 图集名 → 使用该图集的Image
        private Dictionary<string, List<System.WeakReference<Image>>> m_atlasImages = new Dictionary<string, List<System.WeakReference<Image>>>();

        // 已经加载完成的图集
        private List<string> m_loadedAtlases = new List<string>();

        // 图集请求回调函数
        private Dictionary<string, System.Action<SpriteAtlas>> m_atlasCallbacks =
            new Dictionary<string, System.Action<SpriteAtlas>>();

        /// <summary>
        /// 初始化绑定
        /// </summary>
        public void Init()
        {
            BindAtlasRequested();
            BindImageAtlasRegister();
        }

        private void BindImageAtlasRegister()
        {

            Image.OnRegisterAtlasLoD(OnImageRegisterAtlas);
        }

        private void BindAtlasRequested()
        {
            Debug.Log($" init bind sprite atlas");
            SpriteAtlasManager.atlasRequested += OnAtlasRequested;
        }



        /// <summary>
        /// 请求图集回调函数
        /// </summary>
        /// <param name="atlasName"></param>
        /// <param name="callback"></param>
        private void OnAtlasRequested(string atlasName, System.Action<SpriteAtlas> callback)
        {
            // The local function below captures this anonymous object, which carries Unity's
            // callback, this instance and the atlas name into the asynchronous completion.
            var context = new
            {
                Callback = callback,
                Owner = this,
                AtlasName = atlasName
            };
          
            // 监听资源回调
            Singleton<NewResourceManager>.Instance.AsyncLoadAsset($"{context.AtlasName}.spriteatlasv2", HappyEngine.HLAsset.LoadType.UI, OnAtlasLoaded);

            // On success, the atlas goes to Unity first; then the callback is stored per name,
            // replacing any earlier one, and the name is appended. A repeated request appends the
            // name again. On failure, Unity's callback is never invoked.
            void OnAtlasLoaded(
                HappyEngine.Runtime.NewRuntimeSystem.ResHandle handle)
            {
                var atlas = handle.Asset as SpriteAtlas;
                if (atlas != null)
                {

                    context.Callback.Invoke(atlas);
                    
                    // 记录图集回调
                    context.Owner.m_atlasCallbacks[context.AtlasName] = context.Callback;
                    // 加载完成
                    context.Owner.m_loadedAtlases.Add(context.AtlasName);
                }
                else
                {
                    Debug.LogError($" can not load sprite atlas {context.AtlasName}");
                }
            }
        }



        /// <summary>
        /// 查询已经加载过且有Image使用的图集
        /// </summary>
        /// <returns></returns>
        private List<string> GetLoadedBoundAtlases()
        {
            List<string> result = null;
            foreach (var atlasName in m_loadedAtlases)
            {
                if (m_atlasImages.ContainsKey(atlasName))
                {
                    // Returns null, not an empty list, when no loaded atlas has registered Images.
                    // The Contains check drops the duplicates that m_loadedAtlases can hold.
                    if(result == null)
                        result = new List<string>();
                    if (!result.Contains(atlasName))
                    {
                        result.Add(atlasName);
                    }
                }
            }

            return result;
        }
      

        /// <summary>
        /// 改变图集
        /// </summary>
        /// <param name="atlasNames"></param>
        private void ReloadAtlases(List<string> atlasNames)
        {
            if (atlasNames == null)
            {
                return;
            }


            foreach (var name in atlasNames)
            {
                var context = new
                {
                    Owner = this,
                    AtlasName = name
                };

                Singleton<NewResourceManager>.Instance.AsyncLoadAsset($"{context.AtlasName}.spriteatlasv2", HappyEngine.HLAsset.LoadType.UI, OnAtlasReloaded);

                void OnAtlasReloaded(HappyEngine.Runtime.NewRuntimeSystem.ResHandle handle)
                {
                    var atlas = handle.Asset as SpriteAtlas;
                    
                    // The indexers throw if the name is absent. Names from GetLoadedBoundAtlases
                    // are keys of m_atlasImages, and every loaded atlas also has an entry in
                    // m_atlasCallbacks, because both are written together on load.
                    var images = context.Owner.m_atlasImages[context.AtlasName];
                    if (images == null)
                    {
                        return;
                    }

                    foreach (var imageRef in images)
                    {
                        if(imageRef==null)continue;
                        
                        if (imageRef.TryGetTarget(out var image))
                        {
                            if (image != null)
                            {
                                // SetAllDirty makes the Image rebuild its layout, vertices and
                                // material on the next canvas update.
                                image.SetAllDirty();
                            }    
                        }

                    }

                    var callback = context.Owner.m_atlasCallbacks[context.AtlasName];
                    if (callback != null)
                    {
                        Debug.Log($" On Change  load atlas invoke action  {context.AtlasName}");
                        callback.Invoke(atlas);
                    }
                }
            }
        }

        /// <summary>
        /// Image注册图集时记录其弱引用
        /// </summary>
        /// <param name="atlas"></param>
        /// <param name="image"></param>
        private void OnImageRegisterAtlas(SpriteAtlas atlas, Image image)
        {
            string atlasName = atlas.name;
            var imageRef = new System.WeakReference<Image>(image);
            // Keyed by the atlas object's name; an Image that registers twice gets two entries.
            if (!m_atlasImages.TryGetValue(atlasName, out var images))
            {
                images = new List<System.WeakReference<Image>>();
                m_atlasImages.Add(atlasName, images);
            }

            images.Add(imageRef);
        }
        
        
        public void Shutdown()
        {
            
        }
    }
}
