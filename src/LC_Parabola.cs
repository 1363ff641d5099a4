/*
 * Draws a parabolic trajectory with a LineRenderer and places a range marker where the trajectory
 * first meets scene or ground geometry. SetData stores the launch position, direction, speed,
 * gravity and display limits, and SetGfx binds the marker object. Each then runs UpdateRayInfo
 * before UpdateLine. UpdateRayInfo line-casts along the arc in fixed time steps to find endPos,
 * and UpdateLine samples the arc up to that point, shortened by a length or percentage limit
 * worked out in GetMaxFlightTime.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 抛物线轨迹描述
/// </summary>
[LuaWhiteListAttribute]
public class LC_Parabola : MonoBehaviour
{
    public Vector3 hitPos = Vector3.one;

    [SerializeField]
    private Vector3 startPos;
    [SerializeField]
    private Vector3 startDirection;
    [SerializeField]
    private float startVelocity;
    [SerializeField]
    private float gravity = -9.8f;
    /// <summary>
    /// Line segments per metre of arc length: 0.2 means one segment for every 5 m, capped at
    /// segmentMaxCount.
    /// </summary>
    [SerializeField]
    private float segmentsPerMeter = 0.2f;
    [SerializeField]
    private int segmentMaxCount = 50;
    /// <summary>
    /// Seconds between samples when measuring arc length in GetMaxFlightTime.
    /// </summary>
    [SerializeField]
    private float sampleInterval = 0.2f;
    [SerializeField]
    private int sampleMaxCount = 50;
    [SerializeField]
    private float endY;
    /// <summary>
    /// Percent of the arc to draw; values of 0 or below turn it off, and when it is on it takes
    /// precedence over lineDisplayLength.
    /// </summary>
    [SerializeField]
    private float lineDisplayPercentage = -1;
    [SerializeField]
    private float lineDisplayLength = -1;
    public Vector3 endPos;

    [SerializeField]
    private LineRenderer lineRenderer;

    /// <summary>
    /// Cumulative arc length at each sample, filled only in percentage mode.
    /// </summary>
    private readonly List<float> m_lCumDisList = new List<float>(50); //累计距离
    /// <summary>
    /// Seconds between line-cast points; with sampleMaxCount 50 and 0.5 the search covers at most
    /// 25 seconds of flight.
    /// </summary>
    public float m_fRayInterval = 0.5f;
    /// <summary>
    /// Static and shared by every instance: hits closer than this horizontal distance to startPos
    /// are skipped.
    /// </summary>
    public static float m_fLerpDist = 10f;
    public static Vector3 m_kOffset = new Vector3(0, 0.1f, 0);
    /// <summary>
    /// Set to the flight time of the accepted hit, or -1 when none was found; UpdateLine draws
    /// nothing new while it is -1.
    /// </summary>
    private float m_fRayHitDist = -1;

    public long m_iGfxResId = -1;
    public Transform m_kRangeGfxTrans;
    public bool m_bUpdateDir;

    [Header("范围水平")] 
    public bool m_bGfxTransHorizontal = false;
    #region builtIn

    [LuaExportWhiteList()]
    public void SetGfx(long resId, bool updateDir)
    {
        m_kRangeGfxTrans = null;
        m_iGfxResId = resId;
        m_bUpdateDir = updateDir;

        // Expects resId to name a loaded GameObject, since its transform is read right away.
        var go = UT_ResourceLoadManager.Instance.GetIDObject(m_iGfxResId) as GameObject;

        m_kRangeGfxTrans = go.transform;

        UpdateRayInfo();
        UpdateLine();
    }

    [LuaExportWhiteList()]
    public void SetData(Vector3 pos, Vector3 direction, float velocity, float gravity, float endY, float lineDisplayPercentage = -1, float lineDisplayLength = -1)
    {
        startPos = pos;
        startDirection = direction;
        startVelocity = velocity;
        this.gravity = gravity;
        this.endY = endY;
        this.lineDisplayPercentage = lineDisplayPercentage;
        this.lineDisplayLength = lineDisplayLength;

        // Without a bound marker only the data is stored, so the arc is computed once SetGfx binds
        // one.
        if (m_kRangeGfxTrans == null)
        {
            return;
        }

        UpdateRayInfo();
        UpdateLine();
    }



    [ContextMenu("刷新抛物线")]
    private void UpdateLine()
    {
        // The forward assignment runs before the stored direction is normalised; the speed then
        // scales a unit vector, as in UpdateRayInfo.
        transform.position = startPos;
        transform.forward = startDirection;
        startDirection.Normalize();

        var velocity = startDirection * startVelocity;

        var horizontalVelocity = new Vector3(velocity.x, 0, velocity.z);
        float verticalVelocity = velocity.y;

        // Returns without touching the line renderer when UpdateRayInfo found no hit.
        if (m_fRayHitDist <= 0)
        {
            return;
        }

        //计算最终长度
        var gap = endPos - startPos;
        gap.y = 0;
        float endDistancePlaneProjection = gap.magnitude;

        float horizontalSpeed = horizontalVelocity.magnitude;
        if (horizontalSpeed <= 0.001f)
        {
            lineRenderer.positionCount = 0;
            return;
        }

        // The full flight time is the horizontal distance to endPos over the horizontal speed. For
        // example, 20 m at 10 m/s gives 2 s.
        float totalFlightTime = endDistancePlaneProjection / horizontalSpeed;

        float totalDist;
        // Returns the time at which to stop drawing, and the arc length up to it through
        // totalDist.
        float maxFlightTime = GetMaxFlightTime(totalFlightTime, horizontalVelocity, verticalVelocity, out totalDist);


        // For example, an arc length of 23 m gives ceil(4.6) = 5 segments.
        int segmentCount = Mathf.CeilToInt(totalDist * segmentsPerMeter);
        segmentCount = Mathf.Min(segmentCount, segmentMaxCount);

        lineRenderer.positionCount = segmentCount;

        // Point i is at time i*timeStep, so the last point lands one step before maxFlightTime and
        // is then moved onto endPos, or onto the arc at maxFlightTime when the line is cut short.
        float timeStep = maxFlightTime / segmentCount;

        for (int i = 0; i < segmentCount; i++)
        {
            float time = timeStep * i;
            Vector3 horizontalOffset = horizontalVelocity * time;

            float verticalOffset = verticalVelocity * time + 0.5f * gravity * time * time;

            Vector3 pos = startPos + new Vector3(horizontalOffset.x, verticalOffset, horizontalOffset.z);
            lineRenderer.SetPosition(i, pos);
        }

        //最后一个点加上修正的endPos
        if (segmentCount > 0)
        {
            Vector3 lastPos = endPos;
            // When a limit ended the line early, the last point is placed on the arc at the cut
            // time rather than at the hit point.
            if (maxFlightTime < totalFlightTime && !Mathf.Approximately(maxFlightTime, totalFlightTime))
            {
                Vector3 lastHorizontalOffset = horizontalVelocity * maxFlightTime;
                float lastVerticalOffset = verticalVelocity * maxFlightTime + 0.5f * gravity * maxFlightTime * maxFlightTime;
                lastPos = startPos + new Vector3(lastHorizontalOffset.x, lastVerticalOffset, lastHorizontalOffset.z);
            }
            lineRenderer.SetPosition(segmentCount - 1, lastPos);
        }
    }

    /// <summary>
    /// 更新ray
    /// </summary>
    private void UpdateRayInfo()
    {
        float rayPrevDist = 0;

        // The parabola is sampled by time: each step adds m_fRayInterval seconds and casts from
        // the previous point to the new one.
        int rayCountMax = sampleMaxCount;
        // Normalised as UpdateLine does, so the arc that is ray cast is the one that is drawn.
        var velocity = startDirection.normalized * startVelocity;

        var horizontalVelocity = new Vector3(velocity.x, 0, velocity.z);
        float verticalVelocity = velocity.y;
        var prevHitPoint = startPos;

        m_fRayHitDist = -1;


        for (int i = 1; i <= rayCountMax; i++)
        {
            rayPrevDist = m_fRayInterval * i;

            Vector3 horizontalOffset = horizontalVelocity * rayPrevDist;

            float verticalOffset = verticalVelocity * rayPrevDist + 0.5f * gravity * rayPrevDist * rayPrevDist;

            var newHitPoint = startPos + new Vector3(horizontalOffset.x, verticalOffset, horizontalOffset.z);

            bool hitSomething = Physics.Linecast(prevHitPoint, newHitPoint, out RaycastHit raycastHit, UT_Layer.MASK_SCENEOBJECT | UT_Layer.MASK_GROUND);
            prevHitPoint = newHitPoint;

            if (hitSomething)
            {
                //指定距离之内的点不算，否则如果击中点过近的话，轨迹线会扭曲
                var planeGap = raycastHit.point - startPos;
                planeGap.y = 0;
                // A hit that is too close to the start is ignored and the search goes on to later
                // steps.
                if (planeGap.magnitude >= m_fLerpDist)
                {
                    m_fRayHitDist = rayPrevDist;

                    //赋值点1，最终长度
                    if (m_kRangeGfxTrans != null)
                    {
                        m_kRangeGfxTrans.gameObject.SetActive(true);
                        m_kRangeGfxTrans.position = raycastHit.point;
                        m_kRangeGfxTrans.position += LC_Parabola.m_kOffset;
                        if (m_bUpdateDir)
                        {
                            var forward = startDirection;
                            forward.y = 0;
                            forward.Normalize();
                            m_kRangeGfxTrans.forward = forward;
                        }
                    }
                    // Returns at the first accepted hit; endPos and endY become the landing point
                    // used by UpdateLine.
                    endY = raycastHit.point.y;
                    endPos = raycastHit.point;
                    return;
                }
            }
        }

    }



    private float GetMaxFlightTime(float totalFlightTime, Vector3 horizonVelocity, float verticalVelocity, out float totalDist)
    {
        // One sample per sampleInterval seconds, at most sampleMaxCount. For example, 2 s at 0.2
        // gives 10 samples of 0.2 s each. A flight time of 0 gives no samples and a result of 0.
        int sampleCount = Mathf.CeilToInt(totalFlightTime / sampleInterval);
        sampleCount = Mathf.Min(sampleCount, sampleMaxCount);

        float timeStep = totalFlightTime / sampleCount;

        var prevPoint = startPos;

        totalDist = 0;

        if (lineDisplayPercentage > 0)
        {
            m_lCumDisList.Clear();
        }

        float time = 0f;
        for (int i = 1; i <= sampleCount; i++)
        {
            time = timeStep * i;
            Vector3 horizontalOffset = horizonVelocity * time;

            float verticalOffset = verticalVelocity * time + 0.5f * gravity * time * time;

            Vector3 pos = startPos + new Vector3(horizontalOffset.x, verticalOffset, horizontalOffset.z);

            totalDist += Vector3.Distance(prevPoint, pos);
            prevPoint = pos;

            if (lineDisplayPercentage > 0)
            {
                m_lCumDisList.Add(totalDist);
            }
            //线长则截取
            else if (lineDisplayLength > 0 && totalDist >= lineDisplayLength)
            {
                break;
            }
        }

        if (lineDisplayPercentage > 0)
        {
            // Percentage mode picks the first sample whose running length reaches that share of
            // the total. For example, 50 percent of 24 m stops at the first sample at or beyond 12
            // m. Above 100 percent nothing matches and the full flight time stands.
            var pctDist = totalDist * lineDisplayPercentage / 100f;
            for (int i = 0; i < sampleCount; i++)
            {
                if (m_lCumDisList[i] >= pctDist)
                {
                    time = timeStep * (i + 1);
                    break;
                }
            }

            m_lCumDisList.Clear();
        }
        // With no limit active the loop runs to the end, and this is the full flight time.
        return time;
    }
    #endregion


    /// <summary>
    /// Editor aid: a red unit cube at endPos and a green one at hitPos.
    /// </summary>
    public void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(endPos, Vector3.one);
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(hitPos, Vector3.one);
    }
    /// <summary>
    /// Unbinds the marker and empties the line, so later SetData calls store data without redrawing
    /// until SetGfx is called again.
    /// </summary>
    [LuaExportWhiteList()]
    public void Clean()
    {
        m_kRangeGfxTrans = null;
        m_iGfxResId = -1;
        m_bUpdateDir = false;
        lineRenderer.positionCount = 0;
    }
}
