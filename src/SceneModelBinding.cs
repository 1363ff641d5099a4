/*
 * Registers the owning scene object with SceneStaticModelManager under m_iId while it is enabled
 * in play mode, so the manager and the occlusion fader can address it. Ids of zero or below stay
 * unregistered.
 */
using UnityEngine;
using HappyEngine.Base;

[DisallowMultipleComponent]
public class SceneModelBinding : MonoBehaviour, IBindingUid
{
    public int m_iId;
    public SceneStaticModelManager.SceneModelType m_kModelType;

    public bool m_bEnableOcclusionFade = true;

    /// <summary>
    /// When true, the fader fades this model down to m_fFadeIntansity instead of to the render
    /// controller's global intensity.
    /// </summary>
    public bool m_bCustomFade = false;
    [Range(0.0f, 1.0f)]
    public float m_fFadeIntansity = 0.0f;//0：最淡 1：最深

    public int Uid
    {
        get
        {
            return m_iId;
        }
        set
        {
            m_iId = value;
        }
    }

    private void OnEnable()
    {
        if (Application.isPlaying && m_iId > 0)
        {
            SceneStaticModelManager.Instance.RegisterModel(m_iId, this);
        }
    }

    private void OnDisable()
    {
        if (Application.isPlaying && m_iId > 0)
        {
            SceneStaticModelManager.Instance.UnregisterModel(m_iId);
        }
    }
}
