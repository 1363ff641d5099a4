/*
 * A Timeline marker sent as a notification with a tag string, which TL_Receiver passes to Lua.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
[Serializable]
public class TL_SignalCommon : Marker, INotification
{
    public PropertyName id { get { return m_kId; } }
    readonly PropertyName m_kId;
    [SerializeField]
    public string m_kSignalTag;
}
