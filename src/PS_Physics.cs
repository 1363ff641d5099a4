/*
 * Static raycast helpers that find ground or collider hits and turn surface hits into positions
 * and rotations returned as separate floats. The screen-centre query reuses the shared s_Hits
 * buffer. The snap and surface queries build an orientation with ToRotation from an up vector and
 * a heading. The helpers with float outs set them to zero before searching, so a miss still leaves
 * defined values.
 */
using UnityEngine;
using Game.Collider;


public class PS_Physics
{
    static readonly int MAX_HITS = 2;
    /// <summary>
    /// Shared hit buffer; the hits are sorted by distance and only the two nearest candidates are
    /// examined, and concurrent callers would overwrite each other.
    /// </summary>
    static readonly RaycastHit[] s_Hits = new RaycastHit[16];
    static readonly System.Collections.Generic.IComparer<RaycastHit> s_ByDistance =
        System.Collections.Generic.Comparer<RaycastHit>.Create((a, b) => a.distance.CompareTo(b.distance));

    public static float GroundAlignSpeed = 2f; // speed

    #region Raycast

    public static bool RaycastGroundFromTransform(Camera camera, Transform target, float distance, out RaycastHit hit)
    {
        // Projecting the point 0.5 units above the target to viewport space and back yields a ray
        // from the camera through that point, limited to the ground layer mask.
        Vector3 tPos = target.position + new Vector3(0f, 0.5f, 0f);
        tPos = camera.WorldToViewportPoint(tPos);
        var tRay = camera.ViewportPointToRay(tPos);
        return Physics.Raycast(tRay, out hit, distance, UT_Layer.MASK_GROUND);
    }

    public static bool RaycastGroundFromViewport(Camera camera, Vector3 viewportPoint, float distance, out RaycastHit hit)
    {
        var tRay = camera.ViewportPointToRay(viewportPoint);
        return Physics.Raycast(tRay, out hit, distance, UT_Layer.MASK_GROUND);
    }

    /// <summary>
    /// On a miss the coordinates stay zero and uuid stays 0. ignoreUuid lets the caller skip one
    /// collider by its id.
    /// </summary>
    public static bool RaycastScreenCenter(Camera camera, float distance, int layerMask, bool collidersOnly, out long uuid, out float x, out float y, out float z, int ignoreUuid = 0)
    {
        uuid = 0;
        x = 0f;
        y = 0f;
        z = 0f;

        var tScreenCenter = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        var tRay = camera.ScreenPointToRay(tScreenCenter);
        // RaycastNonAlloc gives hits in no guaranteed order, so they are sorted nearest first.
        var tCount = Physics.RaycastNonAlloc(tRay, s_Hits, distance, layerMask);
        System.Array.Sort(s_Hits, 0, tCount, s_ByDistance);
        tCount = Mathf.Min(tCount, MAX_HITS);

        int tIndex = 0;
        while (tCount > 0)
        {
            var tCollider = CP_ColliderBase.GetColliderScript(s_Hits[tIndex].collider);
            // A hit without a collider script counts only when collidersOnly is false, and then it
            // reports uuid 0. For example, if the nearest hit's uuid equals ignoreUuid and the
            // second hit is plain geometry, the geometry point is returned.
            if (!tCollider && !collidersOnly)
            {
                var tPoint = s_Hits[tIndex].point;
                x = tPoint.x;
                y = tPoint.y;
                z = tPoint.z;
                return true;
            }
            if (tCollider && tCollider.m_iUUID != ignoreUuid)
            {
                uuid = tCollider.m_iUUID;
                var tPoint = s_Hits[tIndex].point;
                x = tPoint.x;
                y = tPoint.y;
                z = tPoint.z;
                return true;
            }

            --tCount;
            ++tIndex;
        }

        return false;
    }

    public static bool SnapToGround(Vector3 fromPos, Vector3 up, Vector3 toPos, float distance, int layerMask, out float x, out float y, out float z, out float qx, out float qy, out float qz, out float qw)
    {
        x = y = z = 0f;
        qx = qy = qz = qw = 0f;

        Vector3 tDir, tUp; RaycastHit tHit;
        // The probe starts distance / 2 above toPos along up and runs distance downward, so it
        // covers a band from half a distance above toPos to half a distance below.
        if (!Physics.Raycast(toPos + (up * distance * 0.5f), -up, out tHit, distance, layerMask))
        {
            // On a miss the position stays at fromPos, the heading points toward toPos with the
            // original up, and false is returned.
            x = fromPos.x; y = fromPos.y; z = fromPos.z;
            tDir = (toPos - fromPos).normalized; tUp = up;
            ToRotation(tUp, tDir, out qx, out qy, out qz, out qw);
            return false;
        }

        var tNormal = tHit.normal;
        // Up is blended toward the ground normal by a factor that UT_Math.Damp derives from
        // GroundAlignSpeed and Time.deltaTime, so the amount of blending depends on frame time.
        var tSlerp = UT_Math.Damp(1f, GroundAlignSpeed, Time.deltaTime, 0.001f);
        tUp = Vector3.Slerp(up, tNormal, tSlerp).normalized;
        var tPoint = tHit.point;
        x = tPoint.x; y = tPoint.y; z = tPoint.z;
        // The heading is the move from fromPos to the hit point, flattened onto the new ground
        // plane.
        tDir = Vector3.ProjectOnPlane(tPoint - fromPos, tUp).normalized;
        ToRotation(tUp, tDir, out qx, out qy, out qz, out qw);

        return true;
    }

    public static bool FindNearestSurface(Vector3 position, Vector3 forward, float distance, int layerMask, out float x, out float y, out float z, out float qx, out float qy, out float qz, out float qw)
    {
        x = y = z = 0f;
        qx = qy = qz = qw = 0f;

        // Runs five rounds at doubling lengths; with distance 1 they are 1, 2, 4, 8 and 16. Each
        // ray is centred on position, and the first hit in probe order wins, not necessarily the
        // closest one.
        int j = 5;
        while (j-- > 0)
        {
            for (int k = 0; k < s_ProbeDirections.Length; ++k)
            {
                var tDir = s_ProbeDirections[k];
                RaycastHit tHit;
                if (Physics.Raycast(position - tDir * distance * 0.5f, tDir, out tHit, distance, layerMask))
                {
                    x = tHit.point.x; y = tHit.point.y; z = tHit.point.z;
                    ToRotation(tHit.normal, forward, out qx, out qy, out qz, out qw);
                    return true;
                }
            }
            distance *= 2f;
        }

        return false;
    }

    #endregion

    /// <summary>
    /// These are fixed world axes, not relative to forward. Their order, up, down, forward, back,
    /// right, left, sets which hit FindNearestSurface prefers.
    /// </summary>
    static readonly Vector3[] s_ProbeDirections = { Vector3.up, Vector3.down, Vector3.forward, Vector3.back, Vector3.right, Vector3.left };

    private static void ToRotation(Vector3 up, Vector3 forward, out float qx, out float qy, out float qz, out float qw)
    {
        // Two cross products make forward perpendicular to up. For up (0,1,0) and forward (0,0,1),
        // the first gives (1,0,0) and the second gives (0,0,1) again. When forward is parallel to
        // up, the first product is zero, and so is the look vector.
        Vector3 tLeft = Vector3.Cross(up, forward);
        Vector3 tUp = Vector3.Cross(tLeft.normalized, up);
        Vector3 tForward = tUp.normalized;
        var tQuaternion = Quaternion.LookRotation(tForward, up);
        qx = tQuaternion.x; qy = tQuaternion.y; qz = tQuaternion.z; qw = tQuaternion.w;
    }
}
