// Stand-in for the scene editor's way-point map data (SceneEditor.Data): the grid size and one
// layer entry per cell, as the map's readers use them.
using System.Collections.Generic;

namespace SceneEditor.Data
{
    public class GridLayerData
    {
    }

    public class WayPointMap
    {
        public uint MIHeight;
        public List<GridLayerData> MKMapGridRefs = new List<GridLayerData>();
    }
}
