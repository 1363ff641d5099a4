/*
 * Draws one layer of a map as a UI mesh whose vertices, UVs, colors and triangles come from a
 * MapTexView picked from the map that rMapId names. Assigning rMapId or enabling the component
 * runs RefreshMapTexMaterial, which selects the view by m_kMiniMapMeshType, moves the OnRefresh
 * registration to it and exposes the view's material through defaultMaterial. The view then calls
 * OnRefresh, which pushes the graphic color into the material and marks the mesh dirty, so
 * OnPopulateMesh rebuilds it, scaled from the map's target size into the rect. OnDisable drops the
 * registration and the cached material and texture.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[LuaWhiteList]
[RequireComponent(typeof(CanvasRenderer))]
public class CP_UIMiniMapRawMesh : MaskableGraphic
{
    private ulong _rMapId;
    private MapTexView _mapTexView;
    private Material _mapTexMaterial;
    private Texture _lastMainTexture;

    public MiniMapMeshType m_kMiniMapMeshType = MiniMapMeshType.MiniMapPicture;

    [LuaExportWhiteList]
    public ulong rMapId
    {
        get { return _rMapId; }

        set
        {
            // The field is stored before the refresh because RefreshMapTexMaterial looks the map
            // up through rMapId.
            _rMapId = value;
            RefreshMapTexMaterial();
        }
    }

    public override Texture mainTexture
    {
        get
        {
            // Falls back to the white texture when there is no material or the material carries no
            // texture.
            if (material != null && material.mainTexture != null) return material.mainTexture;
            return s_WhiteTexture;
        }
    }

    //重定向Material
    public override Material defaultMaterial
    {
        // Until a view is bound, the graphic renders with the standard UI material.
        get { return _mapTexMaterial != null ? _mapTexMaterial : base.defaultMaterial; }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Binds the view that could not be bound while the component was inactive, since
        // RefreshMapTexMaterial binds only when isActiveAndEnabled.
        RefreshMapTexMaterial();
    }


    protected override void OnDisable()
    {
        base.OnDisable();
        if (_mapTexView != null)
        {
            _mapTexView.UnregisterOnRefresh(this.OnRefresh);
            _mapTexView = null;
        }

        _mapTexMaterial = null;
        _lastMainTexture = null;
    }


    private void OnRefresh()
    {
        var mat = material;
        var mainTexture = mat.mainTexture;
        // Compared by reference identity, so only a different texture object triggers a material
        // rebuild, while the color and vertices are refreshed on every call.
        if (!ReferenceEquals(mainTexture, _lastMainTexture))
        {
            _lastMainTexture = mainTexture;
            SetMaterialDirty();
        }

        mat.SetColor("_Color", color);
        SetVerticesDirty();
    }


    protected override void OnPopulateMesh(VertexHelper kVh)
    {
        kVh.Clear();
        MapView mapView = MSingleton<MapObjMgr>.singleton.Obf_Ph(rMapId);
        // A None type, an unbound view or an unknown map leaves the mesh empty after the Clear
        // above.
        if (m_kMiniMapMeshType == MiniMapMeshType.None || _mapTexView == null || mapView == null) return;

        MMeshVertexData meshVertexData = _mapTexView.GetMMeshVertices();
        List<Vector3> meshVertices = meshVertexData._meshVertices;
        List<Vector4> meshUVs = meshVertexData._meshUVs;
        List<Color> meshColors = meshVertexData._meshColors;
        List<int> meshTriangles = meshVertexData._meshTriangles;
        int vertexCount = meshVertices.Count;

        Rect rect = rectTransform.rect;
        // Converts map units into rect units: for a 200-wide rect and a _targetWidth of 1000 the
        // factor is 0.2, so a vertex at x 500 lands at 100. The Max with 1 keeps a zero target
        // size from dividing by zero.
        float xScaleInv = rect.width / Mathf.Max(mapView.mapTemplateView._targetWidth, 1);
        float yScaleInv = rect.height / Mathf.Max(mapView.mapTemplateView._targetHeight, 1);

        Vector4 tangent = new Vector4(0.0f, 0.0f, 0.0f, m_ColorFulness);
        // Passed to AddVert as uv1, carrying m_iExposureValue in w.
        Vector4 normal2 = new Vector4(0.0f, 0.0f, 0.0f, m_iExposureValue);
        Vector3 normal = Vector3.back;
        Vector4 tangent1 = new Vector4(1.0f, 0.0f, 0.0f, -1.0f);
        for (int i = 0; i < vertexCount; i++)
        {
            // build vertex position
            Vector3 pos = new Vector3(meshVertices[i].x * xScaleInv, meshVertices[i].y * yScaleInv, meshVertices[i].z);
            // uv0 takes the map UV in x, y and z, and its w is set separately below.
            Vector4 uvAndTangent = tangent;
            uvAndTangent.x = meshUVs[i].x;
            uvAndTangent.y = meshUVs[i].y;
            uvAndTangent.z = meshUVs[i].z;
            // tangent 的W来区分大地图、小地图 使用的纹理是SDF(W=0)还是color(ColorFul)
            uvAndTangent.w = (m_kMiniMapMeshType == MiniMapMeshType.BigMapText) ? 0.0f : m_ColorFulness;
            kVh.AddVert(pos, meshColors[i], uvAndTangent, normal2, normal, tangent1);
        }

        int triCount = meshTriangles.Count;
        // Indices are read three at a time and refer to the vertices added above, in the same
        // order.
        for (int i = 0; i < triCount; i += 3)
        {
            kVh.AddTriangle(meshTriangles[i], meshTriangles[i + 1], meshTriangles[i + 2]);
        }
    }

    private void RefreshMapTexMaterial()
    {
        MapTexView mapTexView;

        switch (m_kMiniMapMeshType)
        {
            case MiniMapMeshType.None:
                mapTexView = null;
                break;

            case MiniMapMeshType.MiniMapPicture:
                mapTexView = MSingleton<MapObjMgr>.singleton.Obf_Ph(rMapId)?.mapTexes?.pictureTex;
                break;

            case MiniMapMeshType.MiniMapSprite:
                mapTexView = MSingleton<MapObjMgr>.singleton.Obf_Ph(rMapId)?.mapTexes?.spriteTex;
                break;

            case MiniMapMeshType.BigMapDecorate:
                mapTexView = MSingleton<MapObjMgr>.singleton.Obf_Ph(rMapId)?.mapTexes?.decorationTex;
                break;

            case MiniMapMeshType.BigMapPicture:
                mapTexView = MSingleton<MapObjMgr>.singleton.Obf_Ph(rMapId)?.mapTexes?.pictureTex;
                break;

            case MiniMapMeshType.BigMapSprite:
                mapTexView = MSingleton<MapObjMgr>.singleton.Obf_Ph(rMapId)?.mapTexes?.spriteTex;
                break;
            case MiniMapMeshType.BigMapText:
                mapTexView = MSingleton<MapObjMgr>.singleton.Obf_Ph(rMapId)?.mapTexes?.textTex;
                break;
            default:
                mapTexView = null;
                break;
        }

        // Returning on the same view keeps OnRefresh from being registered twice. A change to
        // m_kMiniMapMeshType alone takes effect only on the next rMapId assignment or OnEnable,
        // the callers in this class.
        if (mapTexView == _mapTexView)
        {
            return;
        }

        if (_mapTexView != null)
        {
            _mapTexView.UnregisterOnRefresh(this.OnRefresh);
        }

        // While the component is inactive the old registration is dropped but nothing new is
        // bound, and OnEnable repeats this call.
        if (this.isActiveAndEnabled)
        {
            _mapTexView = mapTexView;

            if (_mapTexView != null)
            {
                _mapTexView.RegisterOnRefresh(this.OnRefresh);
            }

            _mapTexMaterial = _mapTexView != null ? _mapTexView.GetMaterial() : null;

            SetMaterialDirty();
            SetVerticesDirty();
        }
    }
}
