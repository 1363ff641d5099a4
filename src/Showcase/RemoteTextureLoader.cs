/*
 * Downloads textures by URL, caches them, and hands each result to a callback as a (url, texture)
 * pair. The static Load forwards to a hidden MonoBehaviour that is found or created on first use
 * and runs the download coroutine. A cache hit calls back at once, inside the Load call. A miss
 * downloads first, then stores the texture under its URL before calling back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Showcase
{
    internal static class RemoteTextureLoader
    {
        public static void Load(string url, Action<(string, Texture)> callback)
        {
            // 起一个空物体用作Loader 
            Loader.Instance.Load(url, callback);
        }

        private class Loader : MonoBehaviour
        {
            private static Loader instance;
            /// <summary>
            /// Uses the stored instance if set, otherwise one found in the scene, otherwise a new
            /// GameObject named after RemoteTextureLoader with this component added.
            /// </summary>
            public static Loader Instance => instance ?? (instance = FindObjectOfType<Loader>() ?? new GameObject(typeof(RemoteTextureLoader).Name).AddComponent<Loader>());

            private readonly Dictionary<string, Texture> cache = new Dictionary<string, Texture>();


            public void Load(string url, Action<(string, Texture)> callback)
            {
                if (cache.TryGetValue(url, out var obj))
                {
                    callback((url, obj));
                }
                else
                {
                    StartCoroutine(Download(url, obj =>
                    {
                        cache[obj.Item1] = obj.Item2;
                        callback(obj);
                    }));
                }
            }

            private IEnumerator Download(string url, Action<(string, Texture)> callback)
            {
                using var request = UnityWebRequestTexture.GetTexture(url);
                yield return request.SendWebRequest();
                // On failure only an error is logged, so the callback never runs and nothing is
                // cached.
                if (request.result != UnityWebRequest.Result.Success)
                {
                    Debug.LogErrorFormat("Error: {0}", request.error);
                }
                else
                {
                    callback((url, ((DownloadHandlerTexture)request.downloadHandler).texture));
                }
            }

            private void OnDestroy()
            {
                // Cached textures are destroyed along with the loader. The static reference is
                // cleared so the next Load looks up or creates the loader again.
                foreach (var texture in cache) Destroy(texture.Value);
                instance = null;
            }
        }
    }
}
