// Stand-in for RoSceneSpace's dynamic scene space: the static grid plus switchable dynamic groups (extra surfaces, blocked cells), walk and height queries, grid A*, path smoothing, regions and a waypoint graph.
using System;
using System.Collections.Generic;

namespace RoSceneSpace
{
    public class SceneSpaceDynamic
    {
        // The largest height difference one step can climb or drop.
        public const float StepHeight = 2f;
        public const float InvalidHeight = -10000f;

        public class DynamicGroup
        {
            public uint Id;
            public bool Enabled;
            public int BlockLevel;
            public readonly Dictionary<int, float> Surfaces = new Dictionary<int, float>();
            public readonly HashSet<int> Blocked = new HashSet<int>();
        }

        readonly SceneSpaceStatic m_static;
        readonly Dictionary<uint, DynamicGroup> m_groups = new Dictionary<uint, DynamicGroup>();
        int[] m_regions;
        readonly Dictionary<ulong, List<(ulong to, int cost)>> m_links = new Dictionary<ulong, List<(ulong, int)>>();
        readonly Dictionary<ulong, List<int>> m_monsters = new Dictionary<ulong, List<int>>();
        readonly List<float> m_tmp = new List<float>();

        public SceneSpaceDynamic(SceneSpaceStatic staticSpace) { m_static = staticSpace; }

        public int Width => m_static.Width;
        public int Height => m_static.Height;

        bool InMap(int x, int z) => x >= 0 && z >= 0 && x < Width && z < Height;

        // The walkable heights of a cell, lowest first: its walkable static layers and the surfaces of
        // enabled groups; none where an enabled group blocks the cell.
        bool WalkHeights(int x, int z, List<float> result)
        {
            result.Clear();
            if (!InMap(x, z))
                return false;
            int key = z * Width + x;
            foreach (var g in m_groups.Values)
                if (g.Enabled && g.Blocked.Contains(key))
                    return false;
            var cell = m_static.Cells[key];
            if (cell != null)
                foreach (var (h, walk) in cell)
                    if (walk)
                        result.Add(h);
            foreach (var g in m_groups.Values)
                if (g.Enabled && g.Surfaces.TryGetValue(key, out float sh))
                    result.Add(sh);
            result.Sort();
            return result.Count > 0;
        }

        // The walkable height of (x, z) nearest to height, if within maxDiff.
        bool NearestHeight(int x, int z, float height, float maxDiff, out float found)
        {
            found = InvalidHeight;
            if (!WalkHeights(x, z, m_tmp))
                return false;
            float best = float.MaxValue;
            foreach (float h in m_tmp)
                if (Math.Abs(h - height) < best)
                {
                    best = Math.Abs(h - height);
                    found = h;
                }
            return best <= maxDiff;
        }

        static int Cell(float v) => (int)Math.Floor(v);

        public float GetBaseHeight(int x, int z)
        {
            if (!InMap(x, z))
                return InvalidHeight;
            var cell = m_static.Cells[z * Width + x];
            return cell != null && cell[0].walk ? cell[0].h : InvalidHeight;
        }

        public bool GetBaseLayerHeight(IntVector2 pos, ref float height, int layer)
        {
            if (!WalkHeights(pos.X, pos.Y, m_tmp) || layer < 0 || layer >= m_tmp.Count)
                return false;
            height = m_tmp[layer];
            return true;
        }

        // Fills heights only for a cell with more than one layer.
        public bool FetchGridAllWalkableHeights(int x, int z, List<float> heights)
        {
            heights.Clear();
            if (!InMap(x, z))
                return false;
            var cell = m_static.Cells[z * Width + x];
            int layers = cell?.Count ?? 0;
            foreach (var g in m_groups.Values)
                if (g.Enabled && g.Surfaces.ContainsKey(z * Width + x))
                    layers++;
            if (layers <= 1)
                return false;
            WalkHeights(x, z, heights);
            return heights.Count > 0;
        }

        public int GetBlockLevel(int x, int z, float height)
        {
            int level = 0;
            foreach (var g in m_groups.Values)
                if (g.Enabled && g.Blocked.Contains(z * Width + x))
                    level = Math.Max(level, Math.Max(g.BlockLevel, 1));
            return level;
        }

        public bool GetHighestWalkHeight(ISegmentPointChecker checker, IntVector2 pos, out float height)
        {
            height = InvalidHeight;
            if (!WalkHeights(pos.X, pos.Y, m_tmp))
                return false;
            height = m_tmp[m_tmp.Count - 1];
            return true;
        }

        public bool GetNearlyWalkHeight(ISegmentPointChecker checker, SpacePosition pos, out float height) =>
            NearestHeight(Cell(pos.X), Cell(pos.Y), pos.Height, float.MaxValue, out height);

        public bool IsWalkable(ISegmentPointChecker checker, SpacePosition pos, out float height) =>
            NearestHeight(Cell(pos.X), Cell(pos.Y), pos.Height, StepHeight, out height);

        public SpacePosition GetSmoothWalkPos(SpacePosition pos) => pos;

        public void DebugGetGridInfo(int x, int z, out float height, out int walkAttr)
        {
            GetHighestWalkHeight(null, new IntVector2(x, z), out height);
            walkAttr = GetBlockLevel(x, z, height);
        }

        #region walking
        // Walks from from toward to in steps of step, each step onto a walkable height within
        // StepHeight of the last; end is the last point reached. False when from itself cannot stand.
        bool Walk(SpacePosition from, SpacePosition to, float step, ref SpacePosition end, out bool reached)
        {
            reached = false;
            end = from;
            if (!NearestHeight(Cell(from.X), Cell(from.Y), from.Height, StepHeight, out float h))
                return false;
            end.Height = h;
            float length = from.Distance2D(to);
            int n = Math.Max(1, (int)Math.Ceiling(length / step));
            for (int i = 1; i <= n; i++)
            {
                var p = SpacePosition.Lerp(from, to, (float)i / n);
                if (!NearestHeight(Cell(p.X), Cell(p.Y), h, StepHeight, out float nh))
                    return true;
                h = nh;
                end = new SpacePosition(p.X, p.Y, h);
            }
            reached = true;
            return true;
        }

        public bool DirectWalkFromTo(ISegmentPointChecker checker, SpacePosition from, SpacePosition to, ref SpacePosition outPos, int channel, bool ignoreDynamic)
        {
            Walk(from, to, 0.1f, ref outPos, out bool reached);
            return reached;
        }

        public bool CheckInDirectPassFromTo(ISegmentPointChecker checker, SpacePosition from, SpacePosition to, int channel)
        {
            SpacePosition end = default;
            return DirectWalkFromTo(checker, from, to, ref end, channel, false);
        }

        public bool DirectPassFromTo(ISegmentPointChecker checker, SpacePosition from, SpacePosition to, int channel, ref SpacePosition result, bool stopAtBlock, float radius, bool ignoreDynamic) =>
            DirectWalkFromTo(checker, from, to, ref result, channel, ignoreDynamic);

        public bool FindMaxReachEnd(ISegmentPointChecker checker, SpacePosition from, SpacePosition to, ref SpacePosition end, float step) =>
            Walk(from, to, step, ref end, out _);
        #endregion

        #region A*
        // Grid A* over (cell, height) with 8 neighbours; a diagonal step needs both side cells
        // passable. The path runs from, cell centres, to.
        public bool AStarFindPath(ISegmentPointChecker checker, SpacePosition from, SpacePosition to, out List<SpacePosition> path, bool exactEnd, int maxRange, int maxNodes)
        {
            path = null;
            int sx = Cell(from.X), sz = Cell(from.Y), tx = Cell(to.X), tz = Cell(to.Y);
            if (!NearestHeight(sx, sz, from.Height, StepHeight, out float sh) || !NearestHeight(tx, tz, to.Height, float.MaxValue, out float th))
                return false;
            var open = new PriorityQueue<(int x, int z, float h), float>();
            var cost = new Dictionary<(int, int, float), float>();
            var prev = new Dictionary<(int, int, float), (int, int, float)>();
            var start = (sx, sz, sh);
            cost[start] = 0;
            open.Enqueue(start, 0);
            int visited = 0;
            while (open.TryDequeue(out var cur, out _) && visited++ < maxNodes)
            {
                if (cur.x == tx && cur.z == tz && Math.Abs(cur.h - th) <= StepHeight)
                {
                    path = new List<SpacePosition>();
                    for (var c = cur; !c.Equals(start); c = prev[c])
                        path.Add(new SpacePosition(c.Item1 + 0.5f, c.Item2 + 0.5f, c.Item3));
                    path.Add(new SpacePosition(from.X, from.Y, sh));
                    path.Reverse();
                    path[path.Count - 1] = new SpacePosition(to.X, to.Y, th);
                    return true;
                }
                for (int dx = -1; dx <= 1; dx++)
                    for (int dz = -1; dz <= 1; dz++)
                    {
                        if ((dx == 0 && dz == 0) || !NearestHeight(cur.x + dx, cur.z + dz, cur.h, StepHeight, out float nh))
                            continue;
                        if (dx != 0 && dz != 0 && (!NearestHeight(cur.x + dx, cur.z, cur.h, StepHeight, out _) || !NearestHeight(cur.x, cur.z + dz, cur.h, StepHeight, out _)))
                            continue;
                        var next = (cur.x + dx, cur.z + dz, nh);
                        float c2 = cost[cur] + (dx != 0 && dz != 0 ? 1.4142f : 1f);
                        if (cost.TryGetValue(next, out float old) && old <= c2)
                            continue;
                        cost[next] = c2;
                        prev[next] = cur;
                        open.Enqueue(next, c2 + MathF.Sqrt((next.Item1 - tx) * (next.Item1 - tx) + (next.Item2 - tz) * (next.Item2 - tz)));
                    }
            }
            return false;
        }

        // Keeps from each kept point only the farthest later point that can be walked to directly.
        public List<SpacePosition> SmoothPathShortest(ISegmentPointChecker checker, List<SpacePosition> path)
        {
            if (path == null || path.Count < 3)
                return path == null ? null : new List<SpacePosition>(path);
            var result = new List<SpacePosition> { path[0] };
            SpacePosition end = default;
            int i = 0;
            while (i < path.Count - 1)
            {
                int j = path.Count - 1;
                while (j > i + 1 && !DirectWalkFromTo(checker, path[i], path[j], ref end, 1, false))
                    j--;
                result.Add(path[j]);
                i = j;
            }
            return result;
        }

        // The first target (in the given order) that a path reaches within reachDistance and
        // reachHeightDiff; -1 if none.
        public int FindMostReachableTarget(ISegmentPointChecker checker, SpacePosition src, List<SpacePosition> targets, float reachDistance, float reachHeightDiff, ref SpacePosition target, int maxTargets, int maxNodes)
        {
            for (int i = 0; i < targets.Count && i < maxTargets; i++)
            {
                if (!AStarFindPath(checker, src, targets[i], out var path, true, 1000, maxNodes))
                    continue;
                var last = path[path.Count - 1];
                if (last.Distance2D(targets[i]) <= reachDistance && Math.Abs(last.Height - targets[i].Height) <= Math.Max(reachHeightDiff, StepHeight))
                {
                    target = last;
                    return i;
                }
            }
            return -1;
        }

        public int EstimateRecommendedSearchRadius() => Math.Max(Width, Height) / 2;
        #endregion

        #region regions
        // Labels each cell with its connected walkable region (8 neighbours, highest heights within
        // StepHeight); 0 is not walkable.
        public void BuildRegionData(int centerX, int centerZ, ISegmentPointChecker checker, int minX, int minZ, int maxX, int maxZ, bool frameStep)
        {
            m_regions = new int[Width * Height];
            int region = 0;
            var queue = new Queue<(int, int)>();
            for (int z = 0; z < Height; z++)
                for (int x = 0; x < Width; x++)
                {
                    if (m_regions[z * Width + x] != 0 || !GetHighestWalkHeight(null, new IntVector2(x, z), out _))
                        continue;
                    m_regions[z * Width + x] = ++region;
                    queue.Enqueue((x, z));
                    while (queue.Count > 0)
                    {
                        var (cx, cz) = queue.Dequeue();
                        GetHighestWalkHeight(null, new IntVector2(cx, cz), out float h);
                        for (int dx = -1; dx <= 1; dx++)
                            for (int dz = -1; dz <= 1; dz++)
                            {
                                int nx = cx + dx, nz = cz + dz;
                                if (InMap(nx, nz) && m_regions[nz * Width + nx] == 0 && GetHighestWalkHeight(null, new IntVector2(nx, nz), out float nh) && Math.Abs(nh - h) <= StepHeight)
                                {
                                    m_regions[nz * Width + nx] = region;
                                    queue.Enqueue((nx, nz));
                                }
                            }
                    }
                }
        }

        public void ClearRegionData() { m_regions = null; }

        public bool IsWalkableAndCanArriveTo(ISegmentPointChecker checker, int fromX, int fromZ, int toX, int toZ)
        {
            if (!GetHighestWalkHeight(null, new IntVector2(fromX, fromZ), out _) || !GetHighestWalkHeight(null, new IntVector2(toX, toZ), out _))
                return false;
            return m_regions == null || m_regions[fromZ * Width + fromX] == m_regions[toZ * Width + toX];
        }
        #endregion

        #region dynamic groups
        public DynamicGroup GetGroup(uint groupId) => m_groups.TryGetValue(groupId, out var g) ? g : null;

        // Adds to a group (made disabled if new): surface points, blocked points and blocked cells.
        public void AddDynamic(uint groupId, List<SpacePosition> surfacePoints, List<SpacePosition> blockPoints, List<IntVector2> blockCells, int blockLevel, object userData)
        {
            if (!m_groups.TryGetValue(groupId, out var g))
                m_groups[groupId] = g = new DynamicGroup { Id = groupId };
            g.BlockLevel = blockLevel;
            if (surfacePoints != null)
                foreach (var p in surfacePoints)
                    if (InMap(Cell(p.X), Cell(p.Y)))
                        g.Surfaces[Cell(p.Y) * Width + Cell(p.X)] = p.Height;
            if (blockPoints != null)
                foreach (var p in blockPoints)
                    if (InMap(Cell(p.X), Cell(p.Y)))
                        g.Blocked.Add(Cell(p.Y) * Width + Cell(p.X));
            if (blockCells != null)
                foreach (var c in blockCells)
                    if (InMap(c.X, c.Y))
                        g.Blocked.Add(c.Y * Width + c.X);
        }

        public void SetDynamicGroupEnable(uint groupId, bool enable)
        {
            if (m_groups.TryGetValue(groupId, out var g))
                g.Enabled = enable;
        }

        public void RemoveGroup(uint groupId) { m_groups.Remove(groupId); }

        public void ClearDynamic() { m_groups.Clear(); }
        #endregion

        #region waypoints
        public void AddWayPointLink(SimpleWalkPos from, SimpleWalkPos to, int cost)
        {
            if (!m_links.TryGetValue(from.Data, out var list))
                m_links[from.Data] = list = new List<(ulong, int)>();
            list.Add((to.Data, cost));
            if (!m_links.ContainsKey(to.Data))
                m_links[to.Data] = new List<(ulong, int)>();
        }

        public void AddMonsterToWayPoint(int monsterId, ulong wayPoint)
        {
            if (!m_monsters.TryGetValue(wayPoint, out var list))
                m_monsters[wayPoint] = list = new List<int>();
            list.Add(monsterId);
        }

        // Waypoints with monsters within radius of from (on the ground, or in space with is3d), nearest first.
        public List<ulong> FindNearestMonsterWayPoints(SimpleWalkPos from, int radius, bool is3d)
        {
            var found = new List<(float, ulong)>();
            foreach (ulong data in m_monsters.Keys)
            {
                var p = SimpleWalkPos.Decode(data);
                float dh = is3d ? p.Height - from.Height : 0f;
                float d = MathF.Sqrt((p.X - from.X) * (p.X - from.X) + (p.Y - from.Y) * (p.Y - from.Y) + dh * dh);
                if (d <= radius)
                    found.Add((d, data));
            }
            found.Sort((a, b) => a.Item1.CompareTo(b.Item1));
            return found.ConvertAll(f => f.Item2);
        }

        public List<SpacePosition> DebugGetWayPoints() => new List<ulong>(m_links.Keys).ConvertAll(d => SimpleWalkPos.Decode(d).ToSpacePosition());

        public Dictionary<SpacePosition, List<SpacePosition>> DebugGetWayPointConnections()
        {
            var result = new Dictionary<SpacePosition, List<SpacePosition>>();
            foreach (var kv in m_links)
                result[SimpleWalkPos.Decode(kv.Key).ToSpacePosition()] = kv.Value.ConvertAll(l => SimpleWalkPos.Decode(l.to).ToSpacePosition());
            return result;
        }

        public WayPointPath CreatePathByWayPoints(SpacePosition from, SpacePosition to) => new WayPointPath(this, from, to);

        // Dijkstra over the links from the waypoint nearest from to the one nearest to.
        internal List<SpacePosition> WayPointRoute(SpacePosition from, SpacePosition to)
        {
            ulong Nearest(SpacePosition p)
            {
                ulong best = 0;
                float bestD = float.MaxValue;
                foreach (ulong d in m_links.Keys)
                {
                    float dist = SimpleWalkPos.Decode(d).ToSpacePosition().Distance2D(p);
                    if (dist < bestD)
                    {
                        bestD = dist;
                        best = d;
                    }
                }
                return best;
            }
            if (m_links.Count == 0)
                return null;
            ulong start = Nearest(from), goal = Nearest(to);
            var dist = new Dictionary<ulong, long> { [start] = 0 };
            var prev = new Dictionary<ulong, ulong>();
            var open = new PriorityQueue<ulong, long>();
            open.Enqueue(start, 0);
            while (open.TryDequeue(out ulong cur, out long d))
            {
                if (cur == goal)
                    break;
                if (d > dist[cur])
                    continue;
                foreach (var (next, cost) in m_links[cur])
                    if (!dist.TryGetValue(next, out long old) || d + cost < old)
                    {
                        dist[next] = d + cost;
                        prev[next] = cur;
                        open.Enqueue(next, d + cost);
                    }
            }
            if (!dist.ContainsKey(goal))
                return null;
            var route = new List<SpacePosition>();
            for (ulong c = goal; ; c = prev[c])
            {
                route.Add(SimpleWalkPos.Decode(c).ToSpacePosition());
                if (c == start)
                    break;
            }
            route.Reverse();
            return route;
        }
        #endregion
    }

    // A path over waypoints found a part at a time: WayPoints is the waypoint route followed by the
    // end point; each part is a grid path (PartDetailPath) up to a few waypoints further.
    public class WayPointPath
    {
        readonly SceneSpaceDynamic m_space;
        readonly SpacePosition m_from;
        readonly SpacePosition m_to;

        public PathFindErrorCode ErrorCode;
        public List<SpacePosition> WayPoints;
        public List<SpacePosition> PartDetailPath;
        public int PartDetailStartPointIdx;
        public int PartDetailEndPointIdx;

        internal WayPointPath(SceneSpaceDynamic space, SpacePosition from, SpacePosition to)
        {
            m_space = space;
            m_from = from;
            m_to = to;
        }

        public void StartFindPath(int wayPointCount, ISegmentPointChecker checker = null, bool exactEnd = false, bool lengthOnly = false)
        {
            WayPoints = m_space.WayPointRoute(m_from, m_to);
            if (WayPoints == null)
            {
                ErrorCode = PathFindErrorCode.NoWayPoint;
                return;
            }
            WayPoints.Add(m_to);
            FindPart(m_from, 0, wayPointCount);
        }

        public void ContinueFindPath(int wayPointCount)
        {
            if (WayPoints == null || PartDetailPath == null || PartDetailPath.Count == 0)
                return;
            FindPart(PartDetailPath[PartDetailPath.Count - 1], PartDetailEndPointIdx, wayPointCount);
        }

        void FindPart(SpacePosition from, int startIdx, int wayPointCount)
        {
            int endIdx = Math.Min(startIdx + Math.Max(1, wayPointCount), WayPoints.Count - 1);
            if (!m_space.AStarFindPath(null, from, WayPoints[endIdx], out var path, false, 1000, 20000))
            {
                ErrorCode = PathFindErrorCode.PathNotFound;
                PartDetailPath = null;
                return;
            }
            ErrorCode = PathFindErrorCode.None;
            PartDetailPath = path;
            PartDetailStartPointIdx = startIdx;
            PartDetailEndPointIdx = endIdx;
        }
    }
}
