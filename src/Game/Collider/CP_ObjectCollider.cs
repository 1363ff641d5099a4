/*
 * Gives a scene object two roles on top of the base collider: it can feed a shadow transform to
 * RoleShadowManager, and it can be steered around obstacles by a light physics layer.
 * SetDynamicSimulationActive adds and sets up a Rigidbody and switches the global
 * Physics.simulationMode. A static count keeps FixedUpdate mode on while any instance is active.
 * The collision callbacks store, per touching collider, the last impulse and the first contact
 * normal. ClampMoveDirection and TryGetDirection read those tables to bend a requested move
 * direction, and MoveArrived raycasts toward a point.
 */
using System.Collections.Generic;
using UnityEngine;
using HappyEngine.Base;
using XLua;


namespace Game.Collider
{
    using Collider = UnityEngine.Collider;

    [LuaCallCSharp]
    public class CP_ObjectCollider : CP_ColliderBase, IRoleShadowObject
    {
        public Vector3 Position => m_kShadowTrans.position;
        public Vector3 Scale
        {
            // Without a shadow transform this returns m_vShadowScale, which starts at zero.
            // Otherwise z is replaced by half of the larger of x and y whenever z is below that
            // value, so lossy scale (2, 1, 0.5) gives (2, 1, 1).
            get
            {
                if (m_kShadowTrans == null)
                {
                    return m_vShadowScale;
                }
                
                Vector3 fixScale = m_kShadowTrans.lossyScale;
                float maxScale = Mathf.Max(fixScale.x, fixScale.y);
                if (fixScale.z < maxScale)
                {
                    fixScale.z = maxScale / 2f;
                }
                return fixScale;
            }
        }
        public Vector3 Rotation => m_kShadowTrans.eulerAngles;

        public Quaternion Quaternion => m_kShadowTrans.rotation;
        
        
        public float Alpha => 1.0f;
        
        /// <summary>
        /// 射线检测
        /// </summary>
        private int m_iLayer = 0;
        
        /// <summary>
        /// Changed only by SetDynamicSimulationActive. While it is false, MoveArrived returns null,
        /// and OnDestroy reads it to decide whether to lower the shared count.
        /// </summary>
        private bool m_bEnableRay = false;
        
        private RaycastHit m_kClosestHit;
        
        /// <summary>
        /// Holds at most three hits, so any further hits along the ray are dropped before the
        /// nearest one is chosen.
        /// </summary>
        private RaycastHit[] m_kHitResults = new RaycastHit[3];
        
        private float m_fRayLength = 10.0f;
        
        /// <summary>
        /// float 0-1; 最大阴影厚度;
        /// </summary>
        private float m_fMaxShadowDepth = 1.0f;
        
        /// <summary>
        /// Impulse magnitude at which the net force fully takes over. ClampMoveDirection uses it as
        /// the blend limit, and TryGetDirection uses it to scale the added impulse.
        /// </summary>
        private float m_fMaxForce = 100f;
        
        // Number of objects that currently have dynamic simulation enabled.
        private static int s_iDynamicSimulationCount = 0;
        
        /// <summary>
        /// 碰撞冲量
        /// </summary>
        private Dictionary<Collider,Vector3> m_kCollisionImpulse = new Dictionary<Collider, Vector3>();
        
        /// <summary>
        /// 阻碍物体
        /// </summary>
        private Dictionary<Collider, Vector3> m_kObstacle = new Dictionary<Collider, Vector3>();
        
        /// <summary>
        /// 平面法线餐区
        /// </summary>
        private List<Vector3> m_kObstacleSpaceDirectionList = new List<Vector3>();

        // 卡顿检测计数器
        private int m_iStuckDetectionCounter = 0;
        /// <summary>
        /// Last direction ClampMoveDirection worked out; it is cleared whenever simulation is
        /// switched on or off.
        /// </summary>
        private Vector3 m_v3TargetMoveDirection = Vector3.zero;
        
        [SerializeField]
        [Header("下方都用于Unit_Simple阴影渲染")]
        private bool m_bUseRoleShadow = false;
        [SerializeField]
        private Transform m_kShadowTrans = null;
        private Vector3 m_vShadowScale = Vector3.zero;
        
        public Transform GetShadowTransform()
        {
            return m_kShadowTrans;
        }

        public void SetShadowIndex(int index)
        {
            
        }

        
        public void OnSimpleObjectShow()
        {
            if (!m_bUseRoleShadow)
            {
                return;
            }
            
            // Registers only when m_bUseRoleShadow is set in the inspector; OnSimpleObjectHide
            // removes it under the same condition.
            SingletonMonoBehaviour<RoleShadowManager>.Instance.AddTransform(this);
        }
        
        public void OnSimpleObjectHide()
        {
            if (!m_bUseRoleShadow)
            {
                return;
            }
            SingletonMonoBehaviour<RoleShadowManager>.Instance.RemoveTransform(this);
        }
        protected override void Start()
        {
        }

        private void OnDestroy()
        {
            // Keeps the shared count in step with live active instances; it does not switch
            // simulationMode back itself.
            if (m_bEnableRay)
            {
                s_iDynamicSimulationCount--;
            }
        }

        #region 射线碰撞

        public Collider MoveArrived(float x, float y, float z, List<string> layers = null)
        {
            if (!m_bEnableRay)
            {
                return null;
            }
            int layerMask = m_iLayer;
            if (layers != null)
            {
                // Layer names given here replace m_iLayer for this call only.
                layerMask = LayerMask.GetMask(layers.ToArray());
            }
            var dir = (new Vector3(x, y, z) - transform.position).normalized;
            // The ray starts one unit behind the current position, so a collider already touching
            // the object is still hit. It reaches m_fRayLength, 10 by default, from that start.
            int hitCount = Physics.RaycastNonAlloc(transform.position -  dir, dir, m_kHitResults, m_fRayLength, layerMask);
            if (hitCount == 1)
            {
                return m_kHitResults[0].collider;
            }
            if (hitCount > 1)
            {
                // RaycastNonAlloc returns hits in no set order, so the nearest is found by
                // comparing distances.
                m_kClosestHit = m_kHitResults[0];
                for (int i = 1; i < hitCount; i++)
                {
                    if (m_kHitResults[i].distance < m_kClosestHit.distance)
                    {
                        m_kClosestHit = m_kHitResults[i];
                    }
                }
                return m_kClosestHit.collider;
            }

            return null;
        }
        
        #endregion
        #region 碰撞物理模拟
        /// <summary>
        /// 尝试访问要移动的目标点,如果中途碰撞到物体会重新获得一个可行走方向
        /// </summary>
        /// <param name="toMoveDirection"></param>
        /// <returns></returns>
        public Vector3 ClampMoveDirection(Vector3 toMoveDirection)
        {
            m_v3TargetMoveDirection = toMoveDirection;
            m_kObstacleSpaceDirectionList.Clear();
            Debug.DrawRay(transform.position,m_v3TargetMoveDirection * 5.0f,Color.green,.1f);
            // With two or more obstacles, the normals the direction pushes into are gathered. If
            // any two of them differ, the object is wedged in a corner and gets a zero direction.
            if (m_kObstacle.Count > 1)
            {
                foreach (var data in m_kObstacle)
                {
                    if (Vector3.Dot(m_v3TargetMoveDirection, data.Value) < 0)
                    {
                        m_kObstacleSpaceDirectionList.Add(data.Value);
                    }
                }

                if (CheckIsAOB(m_v3TargetMoveDirection, m_kObstacleSpaceDirectionList))
                {
                    return Vector3.zero;
                }
            }
            var force = GetForce();
            var forceMag = GetForce().magnitude;
            // A net impulse turns the direction toward itself in proportion. With m_fMaxForce 100,
            // an impulse of 50 gives t 0.5, halfway between the request and the force direction;
            // 100 or more gives the force direction alone.
            if (forceMag > 0.01)
            {
                float t = forceMag / m_fMaxForce;
                t = Mathf.Min(1, Mathf.Max(0, t));
                m_v3TargetMoveDirection = Vector3.Lerp(m_v3TargetMoveDirection, force.normalized, t).normalized;
                return m_v3TargetMoveDirection;
            }
            // With no notable impulse, the part of the direction pushing into each obstacle is
            // removed by projecting onto its plane in turn. This result is not normalised.
            foreach (var data in m_kObstacle)
            {
                if (Vector3.Dot(m_v3TargetMoveDirection, data.Value) < 0)
                {
                    m_v3TargetMoveDirection = Vector3.ProjectOnPlane(m_v3TargetMoveDirection, data.Value);
                }
            }
            return m_v3TargetMoveDirection;
        }
        
        private bool CheckIsAOB(Vector3 v, List<Vector3> vList)
        {
            if (vList.Count <= 1)
            {
                return false;
            }
        
            int num = vList.Count;
            for (int i = 0; i < num; i++)
            {
                Vector3 v2 = vList[i];
                for (int j = i + 1; j < num; j++)
                {
                    Vector3 v3 = vList[j];
                    // Normals count as differing unless they are nearly parallel or opposite.
                    // (1,0,0) and (0,0,1) give dot 0 and return true, while two equal or two
                    // opposite normals give |dot| 1 and don't.
                    if (Mathf.Abs(Vector3.Dot(v2, v3)) < 0.99f)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        
        public bool TryGetDirection(float x, float z, float speed, out float outX, out float outZ)
        {
            Vector3 toMoveDirection = new Vector3(x, 0, z);
            
            // 如果没有障碍物，则重置计数器并返回原方向
            if (!IsHitObstacle())
            {
                // Free movement resets the stuck counter and returns the input unchanged with
                // false.
                m_iStuckDetectionCounter = 0;
                outX = x;
                outZ = z;
                return false;
            }

            // 更新卡顿检测计数器
            m_iStuckDetectionCounter++;
            
            // 根据卡顿情况调整参数
            float dynamicForceAmplitude = 0.1f + Mathf.Min(m_iStuckDetectionCounter * 0.1f, 10f); 
            // 动态计算外力幅度：当卡顿时增加外力幅度，但限制在合理范围内

            bool bIsReflectDirection = false;
            // 如果travelDis 点积 任何法线都是负数,说明撞击墙面,直接设置为法线
            foreach (var kvp in m_kObstacle)
            {
                var separatingAxis = kvp.Value;
                if (Vector3.Dot(toMoveDirection, separatingAxis) < -0.001f)
                {
                    bIsReflectDirection = true;
                    break;
                }
            }
            
            var travelDirMag = toMoveDirection.magnitude;
            // When the input points into any surface, it is first shortened to length 0.1, which
            // keeps it small next to the push added below.
            if (bIsReflectDirection && travelDirMag > 0.1f)
            {
                toMoveDirection = toMoveDirection.normalized*0.1f;
            }
            
            Vector3 totalProjectedNormal = Vector3.zero;
            int reflectCount = 0;
            int outwardNormalCount = 0;

            // 先计算所有平面对传入方向的影响
            foreach (var kvp in m_kObstacle)
            {
                var separatingAxis = kvp.Value;
                float dot = Vector3.Dot(toMoveDirection, separatingAxis);

                if (dot < -0.001f) // 碰撞平面，朝向平面移动
                {
                    // Each projection uses the vector already bent by earlier surfaces, so the
                    // dictionary's order can change the result.
                    toMoveDirection = Vector3.ProjectOnPlane(toMoveDirection,
                        separatingAxis); // 残留方向 = 移动方向 - (移动方向 ⋅ 平面法线) * 平面法线
                    toMoveDirection.y = 0;
                    totalProjectedNormal += separatingAxis;
                    reflectCount++;
                }
                else if (dot > 0.01f)
                {
                    // 如果一个分离轴是向外的,会有远离效果,阻止远离
                    outwardNormalCount++;
                }
            }

            // 如果有投影，则拉伸向量
            if (outwardNormalCount > 0)
            {
                // 1 + (a + 0.3 - a) equals 1.3, so either branch stretches the direction by 1.3
                // when some surface lies behind it.
                float a = toMoveDirection.magnitude;
                if (a < 1.0f)
                {
                    toMoveDirection = toMoveDirection* (1 + (a + 0.3f - a));
                }
                else
                {
                    toMoveDirection *= 1.3f;
                }
            }
            // 如果有反射, 就在反射方向的基础上 增加 法线平均值产生的 虚拟力
            if (reflectCount > 0)
            {
                var avgReplaceNormal = totalProjectedNormal / reflectCount;
                var forceDir = avgReplaceNormal.normalized;
                
                // 如果碰撞面越多,反射力度越小,避免角色被挡住
                float forceAmp = 1f / Mathf.Sqrt(reflectCount);
                // After more than 20 stuck calls against several surfaces, the push is halved
                // again.
                if (reflectCount > 1 && m_iStuckDetectionCounter > 20)
                {
                    forceAmp *= 0.5f;   // 进一步减小反射力度
                }
                
                // The amplitude is 0.1 + min(counter × 0.1, 10). On the fifth stuck call it is
                // 0.6, and with two surfaces (factor 1/√2) the push along the averaged normal is
                // about 0.42.
                float dynamicName = dynamicForceAmplitude * forceAmp;
                var force = forceDir * dynamicName;
                toMoveDirection += force;
            }
            
            // 如果之前的方向向量和力的方向相同,则产生增量力,产生贴着某某墙面斜向爬坡的效果
            if (Vector3.Dot(toMoveDirection, toMoveDirection) < 0.0001f && reflectCount > 0)
            {
                var avgReplaceNormal = totalProjectedNormal / reflectCount;
                var forceDir = avgReplaceNormal.normalized;

                // 如果碰撞面越多,反射力度越小,避免角色被挡住
                float forceAmp = 1f / Mathf.Sqrt(reflectCount);
                
                toMoveDirection = forceDir * dynamicForceAmplitude * forceAmp;
            }

            var originalVelocity = GetForce();
            // The net impulse is flattened to the XZ plane before use.
            originalVelocity.y = 0;
            var originalVelocityMag = originalVelocity.magnitude;
            float t = 1;
            
            // 如果有增量,力度就会减小,防止急转弯
            if (reflectCount > 1)
            {
                // t scales the added impulse. It becomes 0.1 with several surfaces and is halved
                // again after 20 stuck calls, so both together give 0.05.
                t *= 0.1f;
            }

            if (m_iStuckDetectionCounter > 20)
            {
                t *= 0.5f;
            }
            
            // 反射力度衰减
            if (originalVelocityMag > 0.01)
            {
                var originalDir = originalVelocity / originalVelocityMag;
                // 如果和原有方向是同向,就叠加力 因为撞墙之后,方向是反的
                if (Vector3.Dot(toMoveDirection, originalDir) >= 0)
                {
                    // Example: impulse 50, speed 2 and t 1 add 0.5 × 2 × 1 = 1.0 along the impulse
                    // direction.
                    float clampForceAmp = Mathf.Min(originalVelocityMag / m_fMaxForce, 1f) * speed * t;
                    var velocityForce = originalDir * clampForceAmp;
                    toMoveDirection += velocityForce;
                }
                else
                {
                    // When the direction points against the impulse, the part along the impulse is
                    // removed instead.
                    toMoveDirection = Vector3.ProjectOnPlane(toMoveDirection, originalDir);
                }
            }

            // 如果产生增量,虚拟力还是减少一些
            if (reflectCount > 0 && outwardNormalCount == 0)
            {
                // 根据卡顿情况动态调整衰减系数
                float dampingFactor = Mathf.Max(0.2f, 0.9f - m_iStuckDetectionCounter * 0.1f);
                // Damping falls with stuck calls: 0.8 on the first call, 0.5 on the fourth, and
                // 0.2 from the seventh on.
                toMoveDirection *= dampingFactor;
            }

            outX = toMoveDirection.x;
            outZ = toMoveDirection.z;
            
            // 限制最终移动向量长度
            float finalMagnitude = toMoveDirection.magnitude;
            float maxTravelDist = 0.5f; // 允许的最大移动距离
            
            // The result is capped at length 0.5 and the outputs are rewritten, so (0.6, 0.8)
            // becomes (0.3, 0.4).
            if (finalMagnitude > maxTravelDist)
            {
                toMoveDirection = toMoveDirection.normalized * maxTravelDist;
                outX = toMoveDirection.x;
                outZ = toMoveDirection.z;
            }
            
            // true means obstacles or impulses shaped the returned direction.
            return true;
        }

        
        /// <summary>
        /// 是否阻碍地碰撞到物品
        /// </summary>
        /// <returns></returns>
        public bool IsHitObstacle()
        {
            // Either a stored contact normal or a net impulse above 0.01 counts. Impulses are
            // stored even for collisions without contact points.
            if (m_kObstacle.Count > 0)
            {
                return true;
            }

            var fForceDir = GetForce();
            return fForceDir.magnitude > 0.01f;
        }
        
        public void SetDynamicSimulationActive(bool isActive)
        {
            bool wasActive = m_bEnableRay;
            m_bEnableRay = isActive;
            
            // Every call, on or off, drops stored contacts and resets the stuck counter.
            m_kCollisionImpulse.Clear();
            m_kObstacle.Clear();
            m_v3TargetMoveDirection = Vector3.zero;
            m_iStuckDetectionCounter = 0;
            
            if (isActive)
            {
                if (m_iLayer == 0)
                {
                    m_iLayer = LayerMask.GetMask("DynamicObstruct");
                }
                if (!wasActive)
                {
                    // The shared count rises only on an off-to-on change, so repeated activation
                    // counts once.
                    s_iDynamicSimulationCount++;
                }
                // simulationMode is global, so this turns on automatic physics stepping for the
                // whole scene.
                Physics.simulationMode = SimulationMode.FixedUpdate;
                Rigidbody rb = null;
                if (!transform.TryGetComponent(out rb))
                {
                    rb = gameObject.AddComponent<Rigidbody>();
                }
                rb.mass = 70;
                rb.drag = 0;
                rb.angularDrag = 0.05f;
                rb.useGravity = false;
                // With gravity off and Y position and rotation frozen, the body only slides on its
                // current horizontal plane.
                rb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
            }
            else
            {
                if (wasActive)
                {
                    s_iDynamicSimulationCount--;
                }
                // Physics returns to script-driven stepping only once no active instance remains.
                if (s_iDynamicSimulationCount <= 0)
                {
                    Physics.simulationMode = SimulationMode.Script;
                }

                // Unity's Destroy takes effect at the end of the frame, not immediately.
                Destroy(gameObject.GetComponent<Rigidbody>());
            }
        }

        public void SetRayCastLayer(List<string> layers)
        {
            m_iLayer = LayerMask.GetMask(layers.ToArray());
        }
        
        /// <summary>
        /// 获取施加在物体上的净力
        /// </summary>
        /// <returns></returns>
        public Vector3 GetForce()
        {
            // Sums the latest impulse stored for each touching collider, so a long contact adds
            // only its most recent value.
            var sum = Vector3.zero;
            foreach (var impluse in m_kCollisionImpulse)
            {
                sum += impluse.Value;
            }
            return sum;
        }
        
        private void OnCollisionEnter(Collision other)
        {
            // Keyed by collider, so each new report from the same collider overwrites the old one.
            m_kCollisionImpulse[other.collider] = other.impulse;

            // Without contact points no normal can be read, so only the impulse is kept.
            if (other.contactCount <= 0)
            {
                return;
            }
            m_kObstacle[other.collider] = GetSeparatingAxis(other);
        }

        private void OnCollisionStay(Collision other)
        {
            m_kCollisionImpulse[other.collider] = other.impulse;

            if (other.contactCount <= 0)
            {
                return;
            }
            m_kObstacle[other.collider] = GetSeparatingAxis(other);
        }


        /// <summary>
        /// 获取碰撞中与碰撞面法线控件方向相反的任意分离轴
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        private Vector3 GetSeparatingAxis(Collision other)
        {
            // Only the first contact's normal is used, however many contact points there are.
            return other.contacts[0].normal;
        }


        private void OnCollisionExit(Collision other)
        {
            m_kCollisionImpulse.Remove(other.collider);
            m_kObstacle.Remove(other.collider);
            
            if (m_kCollisionImpulse.Count == 0)
            {
                m_iStuckDetectionCounter = 0;
            }
            
            var rb = GetComponent<Rigidbody>();
            if (rb != null)
            {
                // Stops leftover sliding from the collision response once a contact ends.
                rb.velocity = Vector3.zero;
            }
        }
        #endregion
    }
}
