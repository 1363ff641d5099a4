/*
 * Receives Timeline notifications and picks out those whose exact runtime type is
 * TL_SignalParticle.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;

public class TL_ReceiverParticle : MonoBehaviour, INotificationReceiver
{
    public void OnNotify(Playable origin, INotification notification, object
        context)
    {
        Type type_ = notification.GetType();
        if (type_ == typeof(TL_SignalParticle))
        {
        }
    }
}
