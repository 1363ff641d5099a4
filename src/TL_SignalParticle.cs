/*
 * A Timeline marker sent as a notification, carrying one serialized flag, m_bEnable.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
[Serializable]
public class TL_SignalParticle : Marker, INotification
{
    public PropertyName id { get { return m_kId; } }
    readonly PropertyName m_kId;
    public bool m_bEnable;
}
