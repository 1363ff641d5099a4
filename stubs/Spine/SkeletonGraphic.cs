// Stand-in for spine-unity's SkeletonGraphic (with the project's customised frame-rate cap and static-image mode) and SkeletonDataAsset: the skeleton, built by Initialize, and its AnimationState advance with the frame time; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        SkeletonData m_Data;

        // There is no exported skeleton file to read: the data starts with no animations.
        public SkeletonData GetSkeletonData(bool quiet) => m_Data ?? (m_Data = new SkeletonData());
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        public enum AnimationFrameState { First, Last }

        public SkeletonDataAsset skeletonDataAsset;
        public bool freeze;

        Skeleton m_Skeleton;
        AnimationState m_State;
        float m_FrameInterval, m_Pending;
        bool m_ImageMode;
        AnimationFrameState m_ImageFrame;

        public SkeletonDataAsset SkeletonDataAsset => skeletonDataAsset;
        public Skeleton Skeleton => m_Skeleton;
        public SkeletonData SkeletonData => m_Skeleton == null ? null : m_Skeleton.Data;
        public AnimationState AnimationState => m_State;
        public bool IsValid => m_Skeleton != null;

        // Builds the skeleton and its animation state from the data asset; an existing one is kept unless overwrite.
        public void Initialize(bool overwrite)
        {
            if (IsValid && !overwrite)
                return;
            SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : null;
            if (data == null)
                return;
            m_Skeleton = new Skeleton(data);
            m_State = new AnimationState(data);
        }

        // The engine loop advances every live skeleton graphic in its Update phase.
        static readonly List<SkeletonGraphic> s_All = new List<SkeletonGraphic>();

        public SkeletonGraphic() { s_All.Add(this); }

        internal static void UpdateAll()
        {
            foreach (SkeletonGraphic graphic in s_All.ToArray())
                if (!graphic.m_Destroyed && graphic.isActiveAndEnabled)
                    graphic.Update(Time.deltaTime);
        }

        internal override void DestroyComponent()
        {
            s_All.Remove(this);
            base.DestroyComponent();
        }

        // Advances the animation by deltaTime; with a frame-rate cap the time is handed on in whole frames of that rate.
        public virtual void Update(float deltaTime)
        {
            if (!IsValid || freeze)
                return;
            if (m_FrameInterval > 0f)
            {
                m_Pending += deltaTime;
                if (m_Pending < m_FrameInterval)
                    return;
                deltaTime = m_Pending;
                m_Pending = 0f;
            }
            m_State.Update(deltaTime);
            m_State.Apply(m_Skeleton);
        }

        // Builds the mesh from the pose; nothing is drawn here.
        public virtual void LateUpdate() { }

        // The project's cap on how often the animation is advanced; 0 advances it every frame.
        public void SetPerformanceFrameRate(float frameRate)
        {
            m_FrameInterval = frameRate > 0f ? 1f / frameRate : 0f;
            m_Pending = 0f;
        }

        // The project's static-image mode: a still of the animation's first or last frame stands in for the skeleton.
        public void SetImageDisplayMode(bool enable, AnimationFrameState frame)
        {
            m_ImageMode = enable;
            m_ImageFrame = frame;
        }
    }
}
