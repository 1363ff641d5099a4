// Stand-in for UnityEngine.Terrain: a terrain component with its data; nothing is drawn.
namespace UnityEngine
{
    public class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; }
    }

    public class TerrainData : Object
    {
        public Vector3 size { get; set; }

        // The terrain's local box: from the origin to its size.
        public Bounds bounds => new Bounds(size * 0.5f, size);
    }
}
