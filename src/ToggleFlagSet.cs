/*
 * Stores the keys whose state is the opposite of a default flag, so an empty set means every key
 * has the default. SetAddParamWithKey adds a key when the requested value differs from the flag
 * and removes it otherwise. GetAddParamWithKey reads one key back, and ForceClose clears the set
 * so every key returns to the default.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary> 开关状态组,无法指定具体的true或者false对象
/// <para> true 隐藏对象在HashSet里面， false 就是显示对象在HashSet里面</para>
/// </summary>
public class ToggleFlagSet<T>
{
    private HashSet<T> _hashSet;

    // 显隐控制，控制HashSet元素生效的是否是false值。
    private bool _blFlag = true;

    /// <summary>
    /// Created on first access, so callers never see a null set.
    /// </summary>
    public HashSet<T> m_hashSet
    {
        get
        {
            if (_hashSet == null)
            {
                _hashSet = new HashSet<T>();
            }


            return _hashSet;
        }
    }

    public ToggleFlagSet(bool _blFlag)
    {
        this._blFlag = _blFlag;
    }

    public bool IsOpen()
    {
        if (m_hashSet.Count <= 0)
        {
            return _blFlag;
        }
        else
        {
            return !_blFlag;
        }
    }

    /// <summary>
    /// With flag true and set {A}, IsOpen(A) is true but IsOpen(B) and IsOpen() are false, because
    /// only a sole member matching the key keeps the default.
    /// </summary>
    public bool IsOpen(T _key)
    {
        if (m_hashSet.Count == 0)
        {
            return _blFlag;
        }
        else if (m_hashSet.Count == 1 && m_hashSet.Contains(_key))
        {
            return _blFlag;
        }
        else
        {
            return !_blFlag;
        }
    }

    public void ForceClose()
    {
        m_hashSet.Clear();
    }

    public bool GetAddParamWithKey(T _key)
    {
        if (!m_hashSet.Contains(_key))
        {
            return _blFlag;
        }
        else
        {
            return !_blFlag;
        }
    }

    public void SetAddParamWithKey(T _key, bool _isVisble)
    {
        if (_isVisble != _blFlag)
        {
            if (!m_hashSet.Contains(_key))
            {
                m_hashSet.Add(_key);
            }
        }
        else
        {
            if (m_hashSet.Contains(_key))
            {
                m_hashSet.Remove(_key);
            }
        }
    }

    public override string ToString()
    {
        return base.ToString();
    }
}
