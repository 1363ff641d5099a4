using System;
using UnityEngine;

/// <summary>
/// One layer of a map view as a UI graphic reads it: the layer's vertex data and material, and a
/// callback each time the layer's mesh is updated.
/// </summary>
public class MapTexView
{
    private readonly Map_KHD_Mesh m_kMesh;
    private readonly Map_KHD_Txt m_kTxt;

    public MapTexView(Map_KHD_Mesh kMesh)
    {
        m_kMesh = kMesh;
    }

    public MapTexView(Map_KHD_Txt kTxt)
    {
        m_kTxt = kTxt;
    }

    public MMeshVertexData GetMMeshVertices()
    {
        return m_kMesh != null ? m_kMesh.GetVertexData() : m_kTxt.GetVertexData();
    }

    public Material GetMaterial()
    {
        return m_kMesh != null ? m_kMesh.GetMaterial() : m_kTxt.GetMaterial();
    }

    public void RegisterOnRefresh(Action kAction)
    {
        if (m_kMesh != null)
            m_kMesh.AddUpdateListener(kAction);
        else
            m_kTxt.AddUpdateListener(kAction);
    }

    public void UnregisterOnRefresh(Action kAction)
    {
        if (m_kMesh != null)
            m_kMesh.RemoveUpdateListener(kAction);
        else
            m_kTxt.RemoveUpdateListener(kAction);
    }
}
