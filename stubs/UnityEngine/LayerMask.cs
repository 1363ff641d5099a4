// Stand-in for UnityEngine.LayerMask: the engine's built-in layer names, and the project's own layers
// from its layer settings, which are not part of these scripts: the file Layers.txt in
// Application.dataPath, a line "index name" a layer ("8 Ground"). Other names have no layer (-1, mask 0).
using System.IO;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

        public static int NameToLayer(string layerName)
        {
            int layer = System.Array.IndexOf(s_Names, layerName);
            string settings = Path.Combine(Application.dataPath, "Layers.txt");
            if (layer < 0 && layerName != null && File.Exists(settings))
                foreach (string line in File.ReadAllLines(settings))
                {
                    string[] parts = line.Trim().Split(' ', 2);
                    if (parts.Length == 2 && parts[1].Trim() == layerName && int.TryParse(parts[0], out int index) && index >= 0 && index < 32)
                        return index;
                }
            return layer;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0)
                    mask |= 1 << layer;
            }
            return mask;
        }
    }
}
