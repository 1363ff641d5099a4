using UnityEngine;

/// <summary>
/// Draws cubic Bezier segments through m_kControlPoints into the LineRenderer, rebuilding the line
/// every frame.
/// </summary>
public class UT_Bezier : MonoBehaviour
{
    /// <summary>
    ///控制点
    /// </summary>
    public Transform[] m_kControlPoints;

    /// <summary>
    ///画线
    /// </summary>
    public LineRenderer m_kLineRenderer;

    /// <summary>
    /// 线分段
    /// </summary>
    private int lineSegments = 50;

    /// <summary>
    ///贝塞尔曲线段数
    /// </summary>
    private int curveCount;

    /// <summary>
    /// 排序层级ID
    /// </summary>
    private int sortingLayerId;

    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        DrawCurve();
    }

    void OnDrawGizmos()
    {
        // In the editor Start may not have run, so Init is called whenever curveCount is still 0.
        if (curveCount == 0)
        {
            Init();
        }
        DrawCurve();
    }

    protected void Init()
    {
        if (!m_kLineRenderer)
        {
            m_kLineRenderer = GetComponent<LineRenderer>();
        }

        m_kLineRenderer.sortingLayerID = sortingLayerId;

        // Each segment uses four points and shares its last point with the next segment, so n
        // points give (n - 1) / 3 segments; 7 points give 2 segments.
        curveCount = (m_kControlPoints.Length - 1) / 3;
    }

    void DrawCurve()
    {
        for (int i = 0; i < curveCount; i++)
        {
            for (int j = 1; j <= lineSegments; j++)
            {
                // t runs from 1/50 to 1 and skips 0, so each segment adds exactly lineSegments
                // points.
                float t = (float)j / (float)lineSegments;
                int nodeIndex = i * 3;
                Vector3 position = UT_Math.CalculateBezierPoint(t, m_kControlPoints[nodeIndex].position, m_kControlPoints[nodeIndex + 1].position, m_kControlPoints[nodeIndex + 2].position, m_kControlPoints[nodeIndex + 3].position);

                // The point count grows one at a time before each SetPosition, so the index
                // written is always the last valid one.
                m_kLineRenderer.positionCount = i * lineSegments + j;
                m_kLineRenderer.SetPosition(i * lineSegments + (j - 1), position);
            }
        }
    }
}
