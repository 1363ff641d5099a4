/*
 * Ties a game unit's id and type to its GameObject and controls which of its child colliders can
 * be hit. Awake and InitUnit gather the colliders on child objects, not on this object itself,
 * into m_kColliders. OnEnable then switches each one on only when the self-disable flag is off and
 * its layer bit is absent from m_iRayLayerMask. AdjustRayCollider edits that mask,
 * AdjustColliderSize resizes the own capsule and turns the children off, and UnitRemove
 * unregisters the unit from RD_Utils. GetColliderScript maps a raycast hit back to the owning
 * component.
 */
using UnityEngine;
using System.Collections.Generic;
using XLua;


namespace Game.Collider
{
    using Collider = UnityEngine.Collider;

    [LuaCallCSharp]
    public class CP_ColliderBase : MonoBehaviour
    {
        public long m_iUUID = 0;

        public int m_iType = 0;

        public CapsuleCollider m_kSelfCollider;

        /// <summary>
        /// Unity serialization does not keep this field. InitUnit resets it and m_bIsImportant to
        /// false, so set them after InitUnit.
        /// </summary>
        [System.NonSerialized] 
        public bool m_bIsLocalPlayer; //是不是本地玩家角色
        
        [System.NonSerialized] 
        public bool m_bIsImportant; //是不是重要角色(本地玩家和主线boss)
        
        readonly List<Collider> m_kColliders = new List<Collider>();
        
        /// <summary>
        /// Bit mask of layers whose child colliders are kept disabled; bit n stands for layer n.
        /// </summary>
        private int m_iRayLayerMask = 0;
        
        /// <summary>
        /// Once AdjustColliderSize sets this, OnEnable leaves every child collider off until
        /// UnitRemove clears it.
        /// </summary>
        private bool m_bSelfDisableCollider = false;

        
        protected virtual void Start()
        {
        }
        
        private void Awake()
        {
            EnableColliders();
        }

        public virtual void InitUnit(long uuid, int type, bool bTouchEnable = false, bool bHitEffect = false, int iCastRayLayer = 0)
        {
            m_iUUID = uuid;
            m_iType = type;
            m_bIsLocalPlayer = false;
            m_bIsImportant = false;
            m_iRayLayerMask = iCastRayLayer;

            RD_Utils.UpdateUnitInfo(uuid, transform, bTouchEnable, bHitEffect);
            
            EnableColliders();
        }

        public void UnitRemove()
        {
            m_bSelfDisableCollider = false;
            // Only a registered unit is removed. The id is then zeroed, so a second call skips
            // RD_Utils.
            if (m_iUUID > 0)
            {
                RD_Utils.RemoveUnitInfo(m_iUUID);
                m_iUUID = 0;
            }
            // With the list empty, OnEnable and OnDisable touch no collider until EnableColliders
            // or AdjustColliderSize gathers them again.
            m_kColliders.Clear();
        }
        
        public static CP_ColliderBase GetColliderScript(Collider hit)
        {
            var tt = hit.transform.parent;
            if (tt == null)
            {
                return null;
            }

            CP_ColliderBase clickUnit = null;
            // Under a seat object, the component sits two levels above the hit's parent, three
            // above the hit itself.
            if (tt.name.Contains(RD_VisibleBase.DSeat))
            {
                clickUnit = tt.parent?.parent?.GetComponent<CP_ColliderBase>();
            }
            else if (hit.name.Contains("Unit_Simple"))
            {
                clickUnit = hit.GetComponent<CP_ColliderBase>();
            }
            else
            {
                clickUnit = tt.GetComponent<CP_ColliderBase>();
                // Falls back to the hit object when the parent has no component, and returns null
                // if neither has one.
                if (!clickUnit)
                    clickUnit = hit.transform.GetComponent<CP_ColliderBase>();
            }

            return clickUnit;
        }

        //调整碰撞体尺寸
        public void AdjustColliderSize(float newHeight, float newRadius)
        {
            if (m_kSelfCollider)
            {
                m_bSelfDisableCollider = true;
                // Sizes arrive in hundredths of a unit: height 180 and radius 30 give 1.8 and 0.3.
                // The centre goes to 0.9, so the capsule's base stays at the object's origin.
                m_kSelfCollider.height = newHeight * 0.01f;
                m_kSelfCollider.radius = newRadius * 0.01f;
                m_kSelfCollider.center = new Vector3(0, newHeight * 0.01f * 0.5f, 0);
                
                m_kColliders.Clear();
                // 添加所有非自身子物体上的碰撞体组件
                foreach (Collider col in GetComponentsInChildren<Collider>())
                {
                    if (col.gameObject != gameObject)
                    {
                        m_kColliders.Add(col);
                    }
                    else
                    {
                        col.enabled = true;
                    }
                }
                foreach (var col in m_kColliders)
                {
                    if (col)
                    {
                        col.enabled = false;
                    }
                }
            }
        }

        void EnableColliders()
        {
            m_kColliders.Clear();
            // 添加所有非自身子物体上的碰撞体组件
            foreach (Collider col in GetComponentsInChildren<Collider>())
            {
                if (col.gameObject != gameObject)
                {
                    m_kColliders.Add(col);
                }
            }
            // Called directly so the enable rule takes effect at once, not only when Unity next
            // enables the component.
            OnEnable();
        }

        /// <summary>
        /// 关闭layer层的射线碰撞
        /// </summary>
        /// <param name="layer"></param>
        /// <param name="disableOrEnable"></param>
        public void AdjustRayCollider(int layer, bool disableOrEnable)
        {
            if (disableOrEnable)
            {
                // layer is a bit mask, not an index. Passing 1 << 9 with true clears bit 9, so
                // colliders on layer 9 are enabled again; false sets the bit and disables them.
                m_iRayLayerMask &= ~layer;
            }
            else
            {
                m_iRayLayerMask |= layer;
            }
            OnEnable();
        }

        private void OnEnable()
        {
            foreach (var col in m_kColliders)
            {
                if (col)
                {
                    col.enabled = !m_bSelfDisableCollider && (1 << col.gameObject.layer & m_iRayLayerMask) == 0;
                }
            }
        }
        
        private void OnDisable()
        {
            foreach (var col in m_kColliders)
            {
                if (col)
                {
                    col.enabled = false;
                }
            }
        }
    }
}
