using System.Collections.Generic;
using HappyEngine.Base;

/// <summary>
/// Keeps the objects that show a simple role shadow; each is told its slot, which follows the order
/// they were added in and closes up when one leaves.
/// </summary>
public class RoleShadowManager : SingletonMonoBehaviour<RoleShadowManager>
{
    readonly List<IRoleShadowObject> m_kShadowObjects = new List<IRoleShadowObject>();

    public int Count => m_kShadowObjects.Count;

    public void AddTransform(IRoleShadowObject kObject)
    {
        if (m_kShadowObjects.Contains(kObject))
            return;
        m_kShadowObjects.Add(kObject);
        kObject.SetShadowIndex(m_kShadowObjects.Count - 1);
    }

    public void RemoveTransform(IRoleShadowObject kObject)
    {
        int index = m_kShadowObjects.IndexOf(kObject);
        if (index < 0)
            return;
        m_kShadowObjects.RemoveAt(index);
        for (int i = index; i < m_kShadowObjects.Count; i++)
            m_kShadowObjects[i].SetShadowIndex(i);
    }
}
