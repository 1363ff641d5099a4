// Stand-in for the in-house engine's resource manager (HappyEngine.Runtime.NewRuntimeSystem): files
// are read by name from one resource folder, Application.streamingAssetsPath (under GAME_DATA_ROOT),
// into native memory views or byte arrays.
using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;

namespace HappyEngine.Runtime.NewRuntimeSystem
{
    [StructLayout(LayoutKind.Sequential)]
    public struct UnmanagedDataView
    {
        public IntPtr pointer;
        public int length;

        public bool IsNull() => pointer == IntPtr.Zero;
    }

    public class NewResourceManager : Base.Singleton<NewResourceManager>
    {
        static string Root => Application.streamingAssetsPath;

        // A file by its path under the folder ("ui/login.lua"), or else by its name anywhere in it;
        // a Lua module name ("ui.login") is looked up as its path with ".lua".
        static string Find(string name, string extension)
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
            string fileName = Path.GetFileName(name.Replace('.', '/')) + (extension ?? "");
            string[] found = Directory.GetFiles(Root, fileName, SearchOption.AllDirectories);
            return found.Length > 0 ? found[0] : null;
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
    }
}
