// Stand-in for the in-house engine's resource manager (HappyEngine.Runtime.NewRuntimeSystem): files
// are read by name from one resource folder, Application.streamingAssetsPath (under GAME_DATA_ROOT).
// An asset load completes in the manager's first Update of a later frame (the game calls Update
// each frame): text and binary files as TextAssets of their bytes, a scene by loading it, other art
// as a blank placeholder of its kind (a prefab as a new object in the scene, a Unity asset file as a
// blank asset of the class it names); a name that is not there completes with no asset and a log line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using HappyEngine.Base;
using HappyEngine.HLAsset;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace HappyEngine.Runtime.NewRuntimeSystem
{
    public class NewResourceManager : Base.Singleton<NewResourceManager>
    {
        static string Root => Application.streamingAssetsPath;

        // A file by its path under the folder ("ui/login.lua"), or else by its name anywhere in it,
        // the name's case aside; a Lua module name ("ui.login") is looked up as its path with ".lua".
        internal static string Find(string name, string extension)
        {
            if (string.IsNullOrEmpty(name) || !Directory.Exists(Root))
                return null;
            string path = Path.Combine(Root, name);
            if (File.Exists(path))
                return path;
            if (extension != null)
            {
                path = Path.Combine(Root, name.Replace('.', '/') + extension);
                if (File.Exists(path))
                    return path;
            }
            string fileName = extension != null ? Path.GetFileName(name.Replace('.', '/')) + extension : Path.GetFileName(name);
            string[] found = Directory.GetFiles(Root, fileName, SearchOption.AllDirectories);
            if (found.Length > 0)
                return found[0];
            foreach (string file in Directory.EnumerateFiles(Root, "*", SearchOption.AllDirectories))
                if (string.Equals(Path.GetFileName(file), fileName, StringComparison.OrdinalIgnoreCase))
                    return file;
            return null;
        }

        static string FindOrLog(string name)
        {
            string path = Find(name, null);
            if (path == null)
                Debug.LogError($"NewResourceManager: nothing named '{name}' in {Root}");
            return path;
        }

        static UnmanagedDataView ToView(string path)
        {
            if (path == null)
                return default;
            byte[] bytes = File.ReadAllBytes(path);
            var view = new UnmanagedDataView { pointer = Marshal.AllocHGlobal(Math.Max(1, bytes.Length)), length = bytes.Length };
            Marshal.Copy(bytes, 0, view.pointer, bytes.Length);
            return view;
        }

        public UnmanagedDataView LoadLuaFromFile(string fileName) => ToView(Find(fileName, ".lua"));

        public byte[] LoadLuaBytesFromFile(string fileName)
        {
            string path = Find(fileName, ".lua");
            return path == null ? null : File.ReadAllBytes(path);
        }

        public UnmanagedDataView LoadDataViewFromFile(string fileName) => ToView(Find(fileName, null));

        public void ReleaseUnmanagedView(ref UnmanagedDataView view)
        {
            if (!view.IsNull())
                Marshal.FreeHGlobal(view.pointer);
            view = default;
        }

        public byte[] LoadByteFromFile(string fileName)
        {
            string path = FindOrLog(fileName);
            return path == null ? null : File.ReadAllBytes(path);
        }

        public string LoadStringFromFile(string fileName)
        {
            string path = FindOrLog(fileName);
            return path == null ? null : File.ReadAllText(path, Encoding.UTF8);
        }

        // ---- asset loads ----

        struct PendingLoad
        {
            public ResHandle Handle;
            public LoadType? Type;
            public Action<ResHandle> Callback;
            public int Frame;
        }

        readonly Dictionary<long, ResHandle> m_Handles = new Dictionary<long, ResHandle>();
        readonly List<PendingLoad> m_Pending = new List<PendingLoad>();
        long m_LastHandleId;

        public bool IsInited { get; private set; }

        // Told the result of the next Init.
        public Action<bool> OnInitRetCallback { get; set; }

        // Nothing to patch or mount here: the folder is read as it is. The callback is told once:
        // a later Init (the game's own, after the Launcher's) tells whoever set it anew.
        public override bool Init()
        {
            IsInited = true;
            Debug.Log($"NewResourceManager: up, resources from {Root}");
            Action<bool> callback = OnInitRetCallback;
            OnInitRetCallback = null;
            callback?.Invoke(true);
            return true;
        }

        public ResHandle AsyncLoadAsset(string assetName, Action<ResHandle> callback = null, LoadGroupTag groupTag = LoadGroupTag.NormalLoad)
            => Enqueue(assetName, null, callback);

        public ResHandle AsyncLoadAsset(string assetName, LoadType loadType, Action<ResHandle> callback, LoadGroupTag groupTag = LoadGroupTag.NormalLoad)
            => Enqueue(assetName, loadType, callback);

        ResHandle Enqueue(string assetName, LoadType? type, Action<ResHandle> callback)
        {
            Debug.Log($"NewResourceManager: load of '{assetName}' asked");
            var handle = new ResHandle(++m_LastHandleId, assetName);
            m_Handles[handle.HandleId] = handle;
            m_Pending.Add(new PendingLoad { Handle = handle, Type = type, Callback = callback, Frame = Time.frameCount });
            Loader.s_Recording?.Record(handle.HandleId);
            return handle;
        }

        // Completes the loads asked for before this frame, in the order they were asked for.
        public void Update(float deltaTime)
        {
            int frame = Time.frameCount;
            List<PendingLoad> due = m_Pending.FindAll(r => r.Frame < frame);
            m_Pending.RemoveAll(r => r.Frame < frame);
            foreach (PendingLoad request in due)
            {
                Complete(request.Handle, request.Type);
                try
                {
                    request.Callback?.Invoke(request.Handle);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // The end of the frame's resource work: nothing is deferred to it here.
        public void UpdateEnd() { }

        enum Kind { Scene, Prefab, Texture, Material, Font, Text, Atlas, Data }

        static readonly Dictionary<string, Kind> s_KindByExtension = new Dictionary<string, Kind>(StringComparer.OrdinalIgnoreCase)
        {
            [".unity"] = Kind.Scene,
            [".prefab"] = Kind.Prefab,
            [".png"] = Kind.Texture, [".jpg"] = Kind.Texture, [".jpeg"] = Kind.Texture, [".tga"] = Kind.Texture,
            [".psd"] = Kind.Texture, [".bmp"] = Kind.Texture, [".exr"] = Kind.Texture, [".hdr"] = Kind.Texture,
            [".dds"] = Kind.Texture, [".ktx"] = Kind.Texture, [".astc"] = Kind.Texture,
            [".mat"] = Kind.Material,
            [".ttf"] = Kind.Font, [".otf"] = Kind.Font,
            [".txt"] = Kind.Text, [".bytes"] = Kind.Text, [".json"] = Kind.Text, [".xml"] = Kind.Text,
            [".csv"] = Kind.Text, [".lua"] = Kind.Text, [".yaml"] = Kind.Text, [".html"] = Kind.Text,
            [".htm"] = Kind.Text,
            [".spriteatlas"] = Kind.Atlas, [".spriteatlasv2"] = Kind.Atlas,
        };

        // The file's extension says what it holds; a name without a known extension goes by the
        // load type, and anything else is a data asset.
        static Kind KindOf(string assetName, LoadType? type)
        {
            string extension = Path.GetExtension(assetName);
            if (extension.Length > 0 && s_KindByExtension.TryGetValue(extension, out Kind kind))
                return kind;
            if (extension.Length > 0)
                return Kind.Data;
            switch (type)
            {
                case LoadType.SceneUnity:
                case LoadType.SceneProBuilder:
                    return Kind.Scene;
                case LoadType.Prefab:
                case LoadType.VFX:
                    return Kind.Prefab;
                case LoadType.Texture:
                    return Kind.Texture;
                case LoadType.Material:
                    return Kind.Material;
                case LoadType.Font:
                    return Kind.Font;
                case LoadType.TextAsset:
                case LoadType.BinaryAsset:
                case LoadType.DataView:
                    return Kind.Text;
                default:
                    return Kind.Data;
            }
        }

        internal void Complete(ResHandle handle, LoadType? type)
        {
            handle.IsDone = true;
            string path = FindOrLog(handle.AssetPath);
            if (path == null)
            {
                handle.IsError = true;
                return;
            }
            string name = Path.GetFileNameWithoutExtension(handle.AssetPath);
            switch (KindOf(handle.AssetPath, type))
            {
                case Kind.Scene:
                    SceneManager.LoadScene(name, LoadSceneMode.Additive);
                    break;
                case Kind.Prefab:
                    var go = new GameObject(name);
                    go.SetActive(handle.DefaultActiveValue);
                    handle.Asset = go;
                    break;
                case Kind.Texture:
                    handle.Asset = new Texture2D(2, 2) { name = name };
                    break;
                case Kind.Material:
                    handle.Asset = new Material { name = name };
                    break;
                case Kind.Font:
                    handle.Asset = new Font { name = name };
                    break;
                case Kind.Text:
                    handle.Asset = new TextAsset(File.ReadAllBytes(path)) { name = name };
                    break;
                case Kind.Atlas:
                    handle.Asset = new UnityEngine.U2D.SpriteAtlas { name = name };
                    break;
                default:
                    ScriptableObject data = ScriptableObject.CreateInstance(AssetClass(path));
                    data.name = name;
                    handle.Asset = data;
                    break;
            }
        }

        // A Unity asset file names its class ("m_EditorClassIdentifier: Assembly::Namespace.Class"):
        // a blank asset of that class when this program has it, else a plain ScriptableObject.
        static Type AssetClass(string path)
        {
            int lineCount = 0;
            foreach (string line in File.ReadLines(path))
            {
                if (++lineCount > 50)
                    break;
                int at = line.IndexOf("m_EditorClassIdentifier:", StringComparison.Ordinal);
                int sep = at < 0 ? -1 : line.IndexOf("::", at, StringComparison.Ordinal);
                if (sep < 0)
                    continue;
                string className = line.Substring(sep + 2).Trim();
                foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                    if (assembly.GetType(className) is Type type && typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
                        return type;
            }
            return typeof(ScriptableObject);
        }

        public ResHandle GetHandle(long handleId) => m_Handles.TryGetValue(handleId, out ResHandle handle) ? handle : null;

        // Drops the handle: a load still under way never calls back, and the asset is destroyed.
        public void DisposeHandle(long handleId)
        {
            if (!m_Handles.Remove(handleId, out ResHandle handle))
                return;
            m_Pending.RemoveAll(r => r.Handle == handle);
            handle.CloseFile();
            if (handle.Asset is UnityEngine.Object asset)
                UnityEngine.Object.Destroy(asset);
            handle.Asset = null;
        }

        // Asset bundles are not used here: every file is read from the folder when it is asked for.
        public void PreLoadAssets(List<string> assetBundleNames) { }

        public void UnLoadAssets(List<string> assetBundleNames) { }

        // ---- open files ----

        sealed class OpenFileEntry
        {
            public FilePtrInfo Info;
            public int Count;
        }

        readonly Dictionary<string, OpenFileEntry> m_OpenFiles = new Dictionary<string, OpenFileEntry>();

        // A file of the folder, held open until CloseFile; opening a name again shares its handle and
        // takes one more close. Null, with a log line, when nothing has the name.
        public FilePtrInfo OpenFile(string fileName, bool flag)
        {
            if (fileName != null && m_OpenFiles.TryGetValue(fileName, out OpenFileEntry entry))
            {
                entry.Count++;
                return entry.Info;
            }
            string path = FindOrLog(fileName);
            if (path == null)
                return null;
            var info = new FilePtrInfo(FileStreamNI.OpenFile(path, 0), 0, (int)new FileInfo(path).Length);
            m_OpenFiles[fileName] = new OpenFileEntry { Info = info, Count = 1 };
            return info;
        }

        public void CloseFile(string fileName)
        {
            if (fileName == null || !m_OpenFiles.TryGetValue(fileName, out OpenFileEntry entry))
                return;
            if (--entry.Count > 0)
                return;
            m_OpenFiles.Remove(fileName);
            FileStreamNI.CloseFile(entry.Info.FilePtr);
        }

        public void CloseFile(IntPtr filePtr)
        {
            foreach (KeyValuePair<string, OpenFileEntry> open in m_OpenFiles)
                if (open.Value.Info.FilePtr == filePtr)
                {
                    CloseFile(open.Key);
                    return;
                }
        }
    }
}
