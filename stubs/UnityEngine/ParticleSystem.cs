// Stand-in for UnityEngine.ParticleSystem: nothing is simulated; a system plays from Play until Stop.
namespace UnityEngine
{
    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear,
        StopEmitting
    }

    public class ParticleSystem : Component
    {
        bool m_Playing;

        public bool isPlaying => m_Playing;
        public bool isStopped => !m_Playing;

        public void Play() => Play(true);

        public void Play(bool withChildren) => SetPlaying(true, withChildren);

        public void Stop() => Stop(true, ParticleSystemStopBehavior.StopEmitting);

        /// <summary>
        /// stopBehavior is ignored; nothing is simulated, so there are no particles to clear.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) => SetPlaying(false, withChildren);

        void SetPlaying(bool playing, bool withChildren)
        {
            if (!withChildren)
            {
                m_Playing = playing;
                return;
            }
            foreach (var system in GetComponentsInChildren<ParticleSystem>(true))
                system.m_Playing = playing;
        }
    }
}
