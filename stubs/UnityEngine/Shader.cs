// Stand-in for UnityEngine.Shader: property names map to stable ids.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();

        // Every shader the game names is taken to be in the build.
        public static Shader Find(string name) => new Shader { name = name };

        // Global values that every material sees, kept by property id.
        static readonly Dictionary<int, object> s_Globals = new Dictionary<int, object>();
        public static void SetGlobalColor(int nameID, Color value) { lock (s_Globals) s_Globals[nameID] = value; }
        public static Color GetGlobalColor(int nameID) { lock (s_Globals) return s_Globals.TryGetValue(nameID, out object v) && v is Color c ? c : default; }

        public static int PropertyToID(string name)
        {
            lock (s_Ids)
            {
                if (!s_Ids.TryGetValue(name, out int id))
                    s_Ids[name] = id = s_Ids.Count + 1;
                return id;
            }
        }
    }
}
