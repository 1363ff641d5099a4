// Stand-in for the scene editor's way-point map data (SceneEditor.Data): the grid size, one layer entry per cell and the monster points with their links, as the map's readers use them.
using System.Collections.Generic;

namespace SceneEditor.Data
{
    // One layer above the ground of a cell and its waypoint.
    public class LayerData
    {
        public int MILayerIndex;
        public int MIWayPointRef;
    }

    // A cell's ground waypoint and its higher layers.
    public class GridLayerData
    {
        public int MIWayPointRef;
        public List<LayerData> LayerDatas = new List<LayerData>();
    }

    public class MonsterPointLink
    {
        public int MITarget;
        public float MFCost;
    }

    public class MonsterPoint
    {
        public uint MLId;
        public int MIPosX;
        public int MIPosZ;
        public int MILayer;
        public List<long> MKMonsterIds = new List<long>();
        public List<MonsterPointLink> MKLinks = new List<MonsterPointLink>();
    }

    public class WayPointMap
    {
        public uint MIWidth;
        public uint MIHeight;
        public List<GridLayerData> MKMapGridRefs = new List<GridLayerData>();
        public Dictionary<uint, MonsterPoint> MKMonsterPoints = new Dictionary<uint, MonsterPoint>();
    }
}
