// Stand-in for RoSceneSpace's static scene space: a width x height grid, each cell holding its height layers (height, walkable).
using System.Collections.Generic;

namespace RoSceneSpace
{
    public class SceneSpaceStatic
    {
        public readonly int Width;
        public readonly int Height;
        public readonly string Name;
        internal readonly List<(float h, bool walk)>[] Cells;

        public SceneSpaceStatic(int width, int height, string name)
        {
            Width = width;
            Height = height;
            Name = name;
            Cells = new List<(float, bool)>[width * height];
        }

        // Adds a layer to cell (x, z); the first one added is the cell's base layer.
        public void AddHeight(int x, int z, float height, bool walkable)
        {
            if (x < 0 || z < 0 || x >= Width || z >= Height)
                return;
            (Cells[z * Width + x] ??= new List<(float, bool)>()).Add((height, walkable));
        }
    }
}
