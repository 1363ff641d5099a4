/*
 * A Timeline marker sent as a notification with an event name, which TL_Receiver posts through
 * AudioManager.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
[Serializable]
public class TL_SignalWwise : Marker, INotification
{
    public PropertyName id { get { return m_kId; } }
    readonly PropertyName m_kId;
    [SerializeField]
    public string m_kWwiseEvent;
}
