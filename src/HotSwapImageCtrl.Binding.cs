using System;
using HotSwapCore;
using UnityEngine;

/// <summary>
/// The binding half: the control binds to an owner under its file name, and the owner's load ends in
/// OnLoaded, which shows the sprite or texture through the pending load (Obf_hI).
/// </summary>
public partial class HotSwapImageCtrl : IHotSwapClient
{
    /// <summary>
    /// The load this control waits for; Obf_GcD(null) cuts it off, so a late result sets nothing.
    /// </summary>
    public class PendingLoad
    {
        private Action<object> m_kOnLoaded;

        public PendingLoad(Action<object> onLoaded)
        {
            m_kOnLoaded = onLoaded;
        }

        public void Obf_GcD(Action<object> onLoaded)
        {
            m_kOnLoaded = onLoaded;
        }

        public void Finish(object loadResult)
        {
            m_kOnLoaded?.Invoke(loadResult);
        }
    }

    private PendingLoad Obf_hI;
    private IHotSwapOwner m_kOwner;
    private int m_iRefCount;

    public int RefCount
    {
        get { return m_iRefCount; }
    }

    public void Bind(IHotSwapOwner owner, string resName, HotSwap_Res_Enum resType)
    {
        Unbind();
        m_FileName = resName;
        m_kImageEnum = resType;
        m_kOwner = owner;
        m_bBound = true;
        m_iRefCount++;
        Obf_hI = new PendingLoad(ShowLoaded);
        owner.AddClient(this);
    }

    public void OnLoaded(object loadResult)
    {
        Obf_hI?.Finish(loadResult);
    }

    public void Unbind()
    {
        if (m_kOwner == null)
            return;
        m_kOwner.RemoveClient(this);
        m_kOwner = null;
        m_bBound = false;
        m_iRefCount--;
    }

    /// <summary>
    /// The file name, else the name set in the inspector, else the object's own name.
    /// </summary>
    public string GetResName()
    {
        if (!string.IsNullOrEmpty(m_FileName))
            return m_FileName;
        return string.IsNullOrEmpty(m_kSelfName) ? name : m_kSelfName;
    }

    private void ShowLoaded(object loadResult)
    {
        if (m_kImage != null && loadResult is Sprite sprite)
            m_kImage.sprite = sprite;
        if (m_kRawImage != null && loadResult is Texture texture)
            m_kRawImage.texture = texture;
    }
}
