using UnityEngine;

namespace UIAnimation
{
    /// <summary>
    /// The base of the UI tweens: Play starts the tween on its Target, and each frame after its
    /// delay the progress through length seconds (0 to 1, shaped by the interpolate mode) is handed
    /// to InternalInterpolate until the loop mode ends it.
    /// </summary>
    public abstract class UIAnimator : MonoBehaviour
    {
        public enum EState { Idle, Delay, Playing, Finished }
        public enum EInterpolateMode { Linear, EaseIn, EaseOut, EaseInOut }
        public enum ELoopMode { Once, Loop, PingPong }

        public float delay;
        public float length = 1f;
        public EInterpolateMode interpolateMode = EInterpolateMode.Linear;
        public ELoopMode loopMode = ELoopMode.Once;

        [SerializeField]
        private GameObject m_Target;

        /// <summary>
        /// The values handed to Interpolate, as many as the subclass asks for.
        /// </summary>
        protected float[] args;

        private float m_fElapsed;

        public EState State { get; private set; } = EState.Idle;

        protected UIAnimator(int argCount)
        {
            args = new float[argCount];
        }

        /// <summary>
        /// The object animated; this animator's own object until another is set.
        /// </summary>
        public GameObject Target
        {
            get { return m_Target != null ? m_Target : gameObject; }
            set
            {
                if (m_Target == value)
                    return;
                m_Target = value;
                OnTargetChanged();
            }
        }

        /// <summary>
        /// Starts the tween; bRestart starts it again from 0 when it is already running. False
        /// when the animator is not active.
        /// </summary>
        public bool Play(bool bRestart)
        {
            if (!isActiveAndEnabled)
                return false;
            if (!bRestart && (State == EState.Playing || State == EState.Delay))
                return true;
            m_fElapsed = 0f;
            State = delay > 0f ? EState.Delay : EState.Playing;
            OnPlay();
            return true;
        }

        protected virtual void Update()
        {
            if (State != EState.Delay && State != EState.Playing)
                return;
            m_fElapsed += Time.deltaTime;
            if (State == EState.Delay)
            {
                if (m_fElapsed < delay)
                    return;
                m_fElapsed -= delay;
                State = EState.Playing;
                OnStartPlay();
            }

            float fRound = length > 0f ? m_fElapsed / length : 1f;
            bool bEnd = loopMode == ELoopMode.Once && fRound >= 1f;
            float t = bEnd ? 1f : fRound % 1f;
            if (loopMode == ELoopMode.PingPong && ((int)fRound & 1) == 1)
                t = 1f - t;
            InternalInterpolate(Shape(t));
            if (bEnd)
            {
                State = EState.Finished;
                OnStop();
            }
        }

        private float Shape(float t)
        {
            switch (interpolateMode)
            {
                case EInterpolateMode.EaseIn: return t * t;
                case EInterpolateMode.EaseOut: return 1f - (1f - t) * (1f - t);
                case EInterpolateMode.EaseInOut: return t * t * (3f - 2f * t);
                default: return t;
            }
        }

        private void OnDestroy()
        {
            OnRemove();
        }

        protected virtual void OnPlay()
        {
            if (State == EState.Playing)
                OnStartPlay();
        }

        protected virtual void OnStartPlay() { }

        protected virtual void InternalInterpolate(float timeArg)
        {
            args[0] = timeArg;
            Interpolate(args);
        }

        protected virtual void Interpolate(params float[] args) { }
        protected virtual void OnStop() { }
        protected virtual void OnReset() { }
        public virtual void OnRemove() { }
        protected virtual void OnTargetChanged() { }

        /// <summary>
        /// What the animator's kind adds to its name.
        /// </summary>
        protected virtual string GetTypeSuffix()
        {
            return string.Empty;
        }
    }
}
