/*
 * Forwards Timeline markers to game code: TL_SignalCommon tags go to Lua through TL_EventToLua,
 * and TL_SignalWwise event names go to AudioManager. Matching is on exact runtime type, so
 * subclasses are ignored.
 */
using System;
using HappyEngine.Base;
using UnityEngine.Playables;

public class TL_Receiver : UnityEngine.MonoBehaviour, INotificationReceiver
{
    public void OnNotify(Playable origin, INotification notification, object context)
    {
        Type type_ = notification.GetType();
        if (type_ == typeof(TL_SignalCommon))
        {
            var marker = notification as TL_SignalCommon;
            TL_EventToLua.CallLuaClientEvent(marker.m_kSignalTag);
        }
        else if (type_ == typeof(TL_SignalWwise))
        {
            var marker = notification as TL_SignalWwise;
            Singleton<AudioManager>.Instance.PostEvent(marker.m_kWwiseEvent);
        }
    }
}
