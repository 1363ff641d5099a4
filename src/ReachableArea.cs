using System.Collections.Generic;
using HappyEngine.Base;
using UnityEngine;

/// <summary>
/// The auto-battle reachable area shown in a Lua shared array: a (2 * range + 1) square around a
/// cell, slot size * row + column + 1, 1 reachable, -1 not reachable, 0 not looked at.
/// </summary>
public class ReachableArea
{
    private LuaArrAccess m_kAreaArr;
    private readonly Queue<Vector2Int> m_kQueue = new Queue<Vector2Int>();

    public void LoadArea(LuaArrAccess luaArr)
    {
        m_kAreaArr = luaArr;
    }

    /// <summary>
    /// Fills the area around (x, y) from that cell by 8-neighbour steps on the height layer of
    /// height, within range and within a sector angle degrees wide facing +z (360 or more: all
    /// round).
    /// </summary>
    public void TestSet(int x, int y, float range, float angle, float height)
    {
        PF_AStar aStar = SingletonMonoBehaviour<PF_AStar>.Instance;
        if (m_kAreaArr == null || aStar == null)
            return;
        int radius = Mathf.CeilToInt(range);
        int size = radius * 2 + 1;
        for (int i = 0; i < size * size; i++)
            m_kAreaArr.Obf_OAD(i + 1, 0);
        int layer = Mathf.Max(0, aStar.GetHeightLayer(x + 0.5f, height, y + 0.5f));
        var center = new Vector2Int(radius, radius);
        m_kAreaArr.Obf_OAD(size * radius + radius + 1, 1);
        m_kQueue.Clear();
        m_kQueue.Enqueue(center);
        while (m_kQueue.Count > 0)
        {
            Vector2Int from = m_kQueue.Dequeue();
            for (int dx = -1; dx <= 1; dx++)
            {
                for (int dz = -1; dz <= 1; dz++)
                {
                    var to = new Vector2Int(from.x + dx, from.y + dz);
                    if ((dx == 0 && dz == 0) || to.x < 0 || to.y < 0 || to.x >= size || to.y >= size)
                        continue;
                    Vector2Int offset = to - center;
                    if (offset.sqrMagnitude > range * range || (angle < 360f && offset.sqrMagnitude > 0 && Mathf.Atan2(Mathf.Abs(offset.x), offset.y) * Mathf.Rad2Deg > angle / 2f))
                        continue;
                    int index = size * to.y + to.x + 1;
                    if (m_kAreaArr.Obf_oAD(index) != 0)
                        continue;
                    bool ok = aStar.IsCanMoveHerdleCalMeshHeight(x + to.x - radius, y + to.y - radius, layer);
                    m_kAreaArr.Obf_OAD(index, ok ? 1 : -1);
                    if (ok)
                        m_kQueue.Enqueue(to);
                }
            }
        }
    }
}
