/*
 * Runs Dijkstra over m_kWayPointNodeDict using an unsorted open list and scratch dictionaries kept
 * on the instance, so a search allocates only on its first call. The search stops once end is
 * popped, then follows the predecessor chain back to start and reverses it.
 */
using System.Collections.Generic;

/// <summary>
/// The Dijkstra fallback of FindNearestWayRefPath.
/// </summary>
public partial class WayPointMapRuntimeData
{
    /// <summary>
    /// Shortest path over the waypoint links, weighted by each link's Cost (its real distance);
    /// start first, end last. Empty when end cannot be reached. The list is m_kPath, reused by the
    /// next search.
    /// </summary>
    private List<int> Obf_bAA(int start, int end)
    {
        m_kPath.Clear();
        m_kDijkstraPrevDict ??= new Dictionary<int, int>();
        m_kDijkstraVisitedDict ??= new Dictionary<int, bool>();
        m_kDijkstraDistDict ??= new Dictionary<int, float>();
        m_kDijkstraPrevDict.Clear();
        m_kDijkstraVisitedDict.Clear();
        m_kDijkstraDistDict.Clear();
        // m_kDijkstraList holds the open ids; m_kDijkstraIndexDict says where each sits in it.
        m_kDijkstraList.Clear();
        m_kDijkstraIndexDict.Clear();
        m_kDijkstraDistDict[start] = 0f;
        m_kDijkstraList.Add(start);
        m_kDijkstraIndexDict[start] = 0;
        while (m_kDijkstraList.Count > 0)
        {
            // Each pop is a linear scan for the smallest tentative distance, so a search is
            // quadratic in the number of open nodes.
            int best = 0;
            for (int i = 1; i < m_kDijkstraList.Count; i++)
            {
                if (m_kDijkstraDistDict[m_kDijkstraList[i]] < m_kDijkstraDistDict[m_kDijkstraList[best]])
                    best = i;
            }
            int current = m_kDijkstraList[best];
            // Moves the last entry into the popped slot so removal is O(1). Its index is updated
            // before current's entry is removed, so when current was itself last no stale index is
            // left.
            int last = m_kDijkstraList[m_kDijkstraList.Count - 1];
            m_kDijkstraList[best] = last;
            m_kDijkstraIndexDict[last] = best;
            m_kDijkstraList.RemoveAt(m_kDijkstraList.Count - 1);
            m_kDijkstraIndexDict.Remove(current);
            m_kDijkstraVisitedDict[current] = true;
            if (current == end)
                break;
            // A node unknown to the map or without links is still marked visited, but is a dead
            // end.
            if (!m_kWayPointNodeDict.TryGetValue((uint)current, out WayPointNodeInfo node) || node.LinkDataList == null)
                continue;
            float dist = m_kDijkstraDistDict[current];
            foreach (WayPointLink link in node.LinkDataList)
            {
                if (m_kDijkstraVisitedDict.ContainsKey(link.PointId))
                    continue;
                float newDist = dist + link.Cost;
                if (m_kDijkstraDistDict.TryGetValue(link.PointId, out float old) && old <= newDist)
                    continue;
                m_kDijkstraDistDict[link.PointId] = newDist;
                m_kDijkstraPrevDict[link.PointId] = current;
                // A node already open keeps its slot; only its distance and predecessor change.
                if (!m_kDijkstraIndexDict.ContainsKey(link.PointId))
                {
                    m_kDijkstraIndexDict[link.PointId] = m_kDijkstraList.Count;
                    m_kDijkstraList.Add(link.PointId);
                }
            }
        }
        if (!m_kDijkstraVisitedDict.ContainsKey(end))
            return m_kPath;
        // With links 1→2 (cost 2), 2→3 (cost 1) and 1→3 (cost 5), node 3's distance drops from 5
        // to 3, so prev[3]=2 and prev[2]=1; the walk adds 3, 2, then 1, and reversing gives 1, 2,
        // 3.
        for (int id = end; id != start; id = m_kDijkstraPrevDict[id])
            m_kPath.Add(id);
        m_kPath.Add(start);
        m_kPath.Reverse();
        return m_kPath;
    }
}
