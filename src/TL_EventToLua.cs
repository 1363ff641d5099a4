/*
 * Forwards event strings to the assigned m_onCallLuaClientEvent; with none assigned, calls do
 * nothing.
 */
using System;

public static class TL_EventToLua
{
    public static Action<string> m_onCallLuaClientEvent;

    public static void CallLuaClientEvent(string sEvent)
    {
        if (m_onCallLuaClientEvent != null)
        {
            m_onCallLuaClientEvent(sEvent);
        }
    }
}
