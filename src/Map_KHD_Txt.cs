using System;
using UnityEngine;

/// <summary>
/// The label layer of a map view: a MapTextMesh with the same life cycle as the picture layers
/// (Init, InitMeshes before a redraw, UpdateMesh after it, Release). A hidden layer keeps its
/// labels but builds no vertices.
/// </summary>
public sealed class Map_KHD_Txt
{
    private readonly MapTextMesh m_kTextMesh;

    public bool visible;

    public MapViewConfig config
    {
        get { return m_kTextMesh.MapConfig; }
        set { m_kTextMesh.MapConfig = value; }
    }

    public Map_KHD_Txt(string kMeshName)
    {
        m_kTextMesh = new MapTextMesh(kMeshName);
    }

    public void Init(MapTextFontCache kFonts, Material kMaterial, MTextConfigData kConfig, int iIndex)
    {
        m_kTextMesh.Init(kFonts, kMaterial, kConfig, iIndex);
    }

    public MMeshVertexData GetVertexData()
    {
        return m_kTextMesh.GetMeshVertexData();
    }

    public Material GetMaterial()
    {
        return m_kTextMesh.GetMaterial();
    }

    public void AddUpdateListener(Action kAction)
    {
        m_kTextMesh.AddRebuildListener(kAction);
    }

    public void RemoveUpdateListener(Action kAction)
    {
        m_kTextMesh.RemoveRebuildListener(kAction);
    }

    public void InitMeshes()
    {
        m_kTextMesh.Clear();
    }

    public void UpdateMesh()
    {
        if (visible)
        {
            m_kTextMesh.Rebuild();
        }
    }

    public void Release()
    {
        m_kTextMesh.Release();
    }

    public MDoublyList<MTextData>.ListNode AllocText()
    {
        return m_kTextMesh.CreateText();
    }

    public void ReleaseText(ref MDoublyList<MTextData>.ListNode kNode)
    {
        m_kTextMesh.DestroyText(ref kNode);
    }

    public void RefreshTextData(MTextData kData)
    {
        m_kTextMesh.RefreshTextData(kData);
    }

    public float GetHorizontalClampOffset(MTextData kData, Vector3 kPosition)
    {
        return m_kTextMesh.GetHorizontalClampOffset(kData, kPosition);
    }

    public float GetVerticalClampOffset(MTextData kData, Vector3 kPosition)
    {
        return m_kTextMesh.GetVerticalClampOffset(kData, kPosition);
    }
}
