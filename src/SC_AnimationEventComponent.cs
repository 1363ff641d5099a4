/*
 * Restarts one of the particle systems in m_kParticles by index, and posts an audio event placed
 * on this object's transform; bad input is logged and ignored instead of throwing.
 */
using HappyEngine.Base;
using UnityEngine;

public class SC_AnimationEventComponent : MonoBehaviour
{
    public ParticleSystem[] m_kParticles;

    public void PlayParticle(int index)
    {
        if (m_kParticles == null)
        {
            Debug.LogErrorFormat("m_kParticles == null");
            return;
        }
        if (m_kParticles.Length <= index)
        {
            Debug.LogErrorFormat(string.Format("m_kParticles.length={0} index={1} out of range", m_kParticles.Length, index));
            return;
        }
        if (index < 0)
        {
            Debug.LogErrorFormat("index must >= 0");
            return;
        }
        if (m_kParticles[index] == null)
        {
            Debug.LogErrorFormat(string.Format("m_kParticles[{0}] == null", index));
            return;
        }
        ParticleSystem kParticle = m_kParticles[index];
        // Stopping a running system first makes Play start it over instead of leaving the current
        // run going.
        if (kParticle.isPlaying)
        {
            kParticle.Stop();
        }
        kParticle.Play();
    }

    public void WwisePostEvent(int ws_eventID)
    {
        // The int is cast to uint unchecked, so a negative id wraps, e.g. -1 becomes 4294967295.
        AudioManager.Instance.PostEvent((uint) ws_eventID, transform);
    }
}
