/*
 * Registers this GPU-skinned player with SceneStaticModelManager under m_kId while it is enabled
 * in play mode, and unregisters it on disable. Ids of zero or below are never registered.
 */
using UnityEngine;
using HappyEngine.Base;

[ExecuteInEditMode]
public class GPUSkinningPlayerMonoWithBinding : GPUSkinningPlayerMono
    , IBindingUid
{
    public int m_kId;

    public int Uid
    {
        get
        {
            return m_kId;
        }
        set
        {
            m_kId = value;
        }
    }

    private void OnEnable()
    {
        if(Application.isPlaying && m_kId > 0)
        {
            SceneStaticModelManager.Instance.RegisterModel(m_kId, this);
        }
    }

    private void OnDisable()
    {
        if (Application.isPlaying && m_kId > 0)
        {
            SceneStaticModelManager.Instance.UnregisterModel(m_kId);
        }
    }
}
