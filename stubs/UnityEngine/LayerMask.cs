// Stand-in for UnityEngine.LayerMask: the engine's built-in layer names; the project's own layer
// settings are not part of these scripts, so other names have no layer (-1, mask 0).
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

        public static int NameToLayer(string layerName) => System.Array.IndexOf(s_Names, layerName);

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
