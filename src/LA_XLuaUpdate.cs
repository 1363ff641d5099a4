/*
 * Holds delegates bound to the Lua globals Update, LateUpdate, FixedUpdate and FinalUpdate and
 * forwards the matching frame callbacks to them. BindLuaFunctions has to run after Lua has defined
 * those globals. A callback that is still null is skipped, and an exception thrown from Lua is
 * logged so it does not reach the caller.
 */
using System;
using HappyEngine;
using UnityEngine;
using XLua;

[XLua.Hotfix(HotfixFlag.Stateless)]
public class LA_XLuaUpdate
{
    protected Action<float, float> m_update;
    protected Action m_lateUpdate;
    protected Action<float> m_fixedUpdate;
    protected Action m_finalUpdate;

    public void Init(XLua.LuaEnv luaEnv)
    {
        BindLuaFunctions(luaEnv);
    }

    public void BindLuaFunctions(XLua.LuaEnv luaEnv)
    {
        m_update = luaEnv.Global.Get<Action<float, float>>("Update");
        m_lateUpdate = luaEnv.Global.Get<Action>("LateUpdate");
        m_fixedUpdate = luaEnv.Global.Get<Action<float>>("FixedUpdate");
        m_finalUpdate = luaEnv.Global.Get<Action>("FinalUpdate");
    }

    /// <summary>
    /// Drops the delegates, so no further Lua call is made until BindLuaFunctions runs again.
    /// </summary>
    public void Clear()
    {
        m_update = null;
        m_lateUpdate = null;
        m_fixedUpdate = null;
        m_finalUpdate = null;
    }

    public void Update()
    {
        if (null != m_update)
        {
            try
            {
                // Passes scaled frame time first and unscaled frame time second, matching the
                // two-float Update delegate.
                m_update(Time.deltaTime, Time.unscaledDeltaTime);
            }
            catch (Exception ex)
            {
                Debug.LogError("[LA_XLuaUpdate.Update]:: ERROR!!! " + ex.Message + "\n" + ex.StackTrace);
            }
        }
    }

    public void LateUpdate()
    {
        if (null != m_lateUpdate)
        {
            try
            {
                m_lateUpdate();
            }
            catch (Exception ex)
            {
                Debug.LogError("[LA_XLuaUpdate.LateUpdate]:: ERROR!!! " + ex.Message + "\n" + ex.StackTrace);
            }
        }
    }

    public void FixedUpdate()
    {
        if (null != m_fixedUpdate)
        {
            try
            {
                // Receives the fixed step length rather than the frame delta.
                m_fixedUpdate(Time.fixedDeltaTime);
            }
            catch (Exception ex)
            {
                Debug.LogError("[LA_XLuaUpdate.FixedUpdate]:: ERROR!!! " + ex.Message + "\n" + ex.StackTrace);
            }
        }

    }

    public void FinalUpdate()
    {
        if (null != m_finalUpdate)
        {
            try
            {
                m_finalUpdate();
            }
            catch (Exception ex)
            {
                Debug.LogError("[LA_XLuaUpdate.FinalUpdate]:: ERROR!!! " + ex.Message + "\n" + ex.StackTrace);
            }
        }
    }

    public void Release()
    {
        // Release does nothing beyond Clear.
        Clear();
    }
}
