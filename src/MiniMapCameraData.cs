/*
 * Holds a serializable camera snapshot made of pixel size, a matrix, position, rotation,
 * orthographic size and aspect; CopyFrom overwrites every field from another instance.
 */
using System;
using UnityEngine;

[Serializable]
public class MiniMapCameraData {
    /// <summary>
    /// Width and height default to 1024 by 1024 pixels.
    /// </summary>
    [SerializeField]
    public int m_iCamPixelWidth = 1024;
    [SerializeField]
    public int m_iCamPixelHeight = 1024;
    [SerializeField]
    public Matrix4x4 m_P;
    [SerializeField]
    public Vector3 m_kCameraPos;
    [SerializeField]
    public Quaternion m_kCameraRotation;
    [SerializeField]
    public float m_fOrthographicSize;
    [SerializeField]
    public float m_fAspect;

    /// <summary>
    /// All fields are value types, so the copy shares nothing with the other instance; a null
    /// argument throws.
    /// </summary>
    public void CopyFrom(MiniMapCameraData other) {
        m_iCamPixelWidth = other.m_iCamPixelWidth;
        m_iCamPixelHeight = other.m_iCamPixelHeight;
        m_P = other.m_P;
        m_kCameraPos = other.m_kCameraPos;
        m_kCameraRotation = other.m_kCameraRotation;
        m_fOrthographicSize = other.m_fOrthographicSize;
        m_fAspect = other.m_fAspect;
    }
}
