/*
 * Works out which cells of a square grid around a world position can be reached by stepping
 * between neighbours, using height-layer checks from PF_AStar. SetNodeArray must supply the
 * backing node array before Build runs. Build sizes the grid, clears it, marks the centre
 * reachable, seeds the eight neighbours and then runs FloodFill, a breadth-first search over
 * m_OpenQueue. Each cell ends as 0 (never tried), 1 (reached) or -1 (the last step into it
 * failed). m_Heights records the height layer of each cell reached by a successful step, and later
 * steps start from that layer.
 */
using HappyEngine.Base;
using TMPro;
using UnityEngine;

public class GSLPathFinding
{
    private UnityEngine.Vector2Int m_WorldOrigin;    // world grid under the center
    private UnityEngine.Vector2Int m_Center;         // center in local grid
    private LuaArrAccess m_NodeArray;
    private int m_Radius;
    private int m_Size;           // radius * 2 + 1
    /// <summary>
    /// Row length of the node array, 2 * maxRadius + 1. It is kept apart from m_Size so that one
    /// array laid out for the largest radius serves any smaller radius.
    /// </summary>
    private int m_Stride;
    /// <summary>
    /// Indexed [x, y] in local grid coordinates. It is reallocated only when the stride grows, so
    /// cells outside the current fill may hold values from an earlier Build.
    /// </summary>
    private int[,] m_Heights;

    private static int s_QueueCapacity = 500;
    /// <summary>
    /// The capacity is only the starting size; the queue grows when more cells are pending.
    /// </summary>
    private System.Collections.Generic.Queue<UnityEngine.Vector2Int> m_OpenQueue = new System.Collections.Generic.Queue<UnityEngine.Vector2Int>(s_QueueCapacity);

    /// <summary>
    /// The eight neighbours, diagonals included.
    /// </summary>
    public static UnityEngine.Vector2Int[] Directions = new UnityEngine.Vector2Int[]
    {
        new UnityEngine.Vector2Int(-1, -1),
        new UnityEngine.Vector2Int( 0, -1),
        new UnityEngine.Vector2Int( 1, -1),
        new UnityEngine.Vector2Int(-1,  0),
        new UnityEngine.Vector2Int( 1,  0),
        new UnityEngine.Vector2Int(-1,  1),
        new UnityEngine.Vector2Int( 0,  1),
        new UnityEngine.Vector2Int( 1,  1)
    };

    #region  Basic flood fill algorithms

    public void SetNodeArray(LuaArrAccess nodeArray)
    {
        m_NodeArray = nodeArray;
    }


    public bool TryStep(UnityEngine.Vector2Int from, UnityEngine.Vector2Int to)
    {
        // Local cells map to world cells relative to the centre. With radius 5 and world origin
        // (100, 200), local (7, 4) becomes (102, 199).
        UnityEngine.Vector2Int tA = m_WorldOrigin + (from - m_Center);
        UnityEngine.Vector2Int tB = m_WorldOrigin + (to - m_Center);

        // The source cell's height must already be known. The centre gets it in Build, and every
        // other cell gets it only through a successful step into it.
        int tAHeight = m_Heights[from.x, from.y];
        int tHeight;
        bool tSuccess = SingletonMonoBehaviour<PF_AStar>.Instance.GetGridHeightTypeMultilayer(tA, tB, tAHeight, out tHeight);
        if (tSuccess)
        {
            // Only a successful step records the target's height, so a failed target keeps
            // whatever value it held before.
            m_Heights[to.x, to.y] = tHeight;
        }

        return tSuccess;
    }


    public void SetNode(UnityEngine.Vector2Int grid, int value)
    {
        SetNode(grid.x, grid.y, value);
    }


    public void SetNode(int x, int y, int value)
    {
        // Row-major layout with a one-based offset. With maxRadius 10 the stride is 21, and cell
        // (3, 2) maps to 21 * 2 + 3 + 1 = 46.
        int tIndex = m_Stride * y + x + 1;

        m_NodeArray.Obf_OAD(tIndex, value);
    }


    public int GetNode(UnityEngine.Vector2Int grid)
    {
        int tIndex = m_Stride * grid.y + grid.x + 1;

        return m_NodeArray.Obf_oAD(tIndex);
    }

    #endregion

    #region  Basic

    public void Build(int radius, int maxRadius, float x, float y, float z)
    {
        // The stride follows maxRadius and m_Size follows radius. Keeping radius at or below
        // maxRadius keeps every cell inside both the node rows and m_Heights.
        m_Stride = maxRadius * 2 + 1;
        m_Size = radius * 2 + 1;
        m_Radius = radius;
        m_Center.Set(radius, radius);
        // The world origin is taken from x and z; y is used only to pick the centre's height
        // layer.
        m_WorldOrigin.Set(UnityEngine.Mathf.FloorToInt(x), UnityEngine.Mathf.FloorToInt(z));
        bool tCreateHeight = m_Heights == null || m_Stride > m_Heights.GetLength(0);
        if (tCreateHeight)
        {
            m_Heights = new int[m_Stride, m_Stride];
        }

        m_Heights[m_Center.x, m_Center.y] = SingletonMonoBehaviour<PF_AStar>.Instance.GetHeightLayer(x, y, z);

        // Clears only the m_Size by m_Size block at the start of each stride-long row. The rest of
        // the node array is left as it is.
        for (int i = 0; i < m_Size; i++)
        {
            for (int j = 0; j < m_Size; j++)
            {
                SetNode(i, j, 0);
            }
        }

        SetNode(m_Center, 1);

        m_OpenQueue.Clear();
        // The eight neighbours are seeded here so the center is never revisited; the flood fill
        // skips only cells already marked 1. With radius 0 they lie outside the grid and are left.
        for (int i = 0; i < Directions.Length; i++)
        {
            var tDir = Directions[i];
            var tNextGrid = tDir + m_Center;
            if (tNextGrid.x < 0 || tNextGrid.y < 0 || tNextGrid.x >= m_Size || tNextGrid.y >= m_Size)
            {
                continue;
            }
            var tNodeType = TryStep(m_Center, tNextGrid) ? 1 : -1;
            SetNode(tNextGrid, tNodeType);
            if (tNodeType == 1)
            {
                m_OpenQueue.Enqueue(tNextGrid);
            }
        }

        FloodFill();
    }



    public void FloodFill()
    {
        int tOriginalGirdMin = 0;
        int tOriginalGirdMax = m_Size;
        // Cells farther than radius + 1 from the centre are skipped even inside the square. With
        // radius 5 the limit is 36, so the corner offset (5, 5), with squared length 50, is never
        // visited, while (5, 3), at 34, is.
        int tOriginalGirdMoveMax = (m_Radius + 1) * (m_Radius + 1);

        while (m_OpenQueue.Count > 0)
        {
            var tOriginalGird = m_OpenQueue.Dequeue();
            for (int i = 0; i < Directions.Length; i++)
            {
                var tDir = Directions[i];
                var tNextGrid = tDir + tOriginalGird;
                if (!(tNextGrid.x >= tOriginalGirdMin && tNextGrid.x < tOriginalGirdMax && tNextGrid.y >= tOriginalGirdMin && tNextGrid.y < tOriginalGirdMax))
                {
                    continue;
                }

                if ((tNextGrid - m_Center).sqrMagnitude > tOriginalGirdMoveMax)
                {
                    continue;
                }

                int tValue = GetNode(tNextGrid);
                // Only reached cells are skipped. A cell marked -1 from one neighbour is retried
                // from every other neighbour that reaches it, and it can still turn to 1.
                if (tValue == 1)
                {
                    continue;
                }

                int tNodeType = TryStep(tOriginalGird, tNextGrid) ? 1 : -1;
                SetNode(tNextGrid, tNodeType);
                if (tNodeType == 1)
                {
                    m_OpenQueue.Enqueue(tNextGrid);
                }
            }
        }
    }

    #endregion
}
