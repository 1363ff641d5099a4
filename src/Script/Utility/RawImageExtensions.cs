/*
 * Extension helpers that set a RawImage's texture from assets held by the resource manager, either
 * by asset path hash or through a weak reference to the image.
 */
using System;
using HappyEngine.Base;
using HappyEngine.Runtime.NewRuntimeSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Utility
{
    public static class RawImageExtensions 
    {
        /// <summary>
        /// 设置RawImage的Texture(静默失败，不会抛出异常)
        /// </summary>
        /// <param name="image"></param>
        /// <param name="assetPathHash"></param>
        public static void SetTexture(this RawImage image, long assetPathHash)
        {
            var handle = Singleton<NewResourceManager>.Instance.GetHandle(assetPathHash);
            if (handle != null)
            {
                // An asset that is not a Texture sets the texture to null; a null handle leaves
                // the current texture unchanged.
                image.texture = handle.Asset as Texture;
            }
        }

         static void RegisterTextureCallback(int assetId, WeakReference<RawImage> imageRef)
        {
            var context = new
            {
                ImageRef = imageRef
            };
            // 不直接传引用
            void OnLoadFinish(
                object asset)
            {
                ApplyTexture(context.ImageRef, asset);  
            }
        }

        static void ApplyTexture(WeakReference<RawImage> imageRef, object asset)
        {
            // Assigns only while the image can still be reached; a collected image is skipped.
            if (imageRef.TryGetTarget(out var image))
            {
                image.texture = asset as Texture;
            }
        }
    }
}
