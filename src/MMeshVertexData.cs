using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Vertex buffer of a HUD or map mesh: quads of four vertices (bottom-left, top-left, top-right,
/// bottom-right) with UVs and colours; UpdateTriangles gives each quad its two triangles.
/// </summary>
public class MMeshVertexData
{
    public readonly List<Vector3> _meshVertices;
    public readonly List<Vector4> _meshUVs;
    public readonly List<Color> _meshColors;
    public readonly List<int> _meshTriangles;

    public MMeshVertexData(int iCapacity)
    {
        _meshVertices = new List<Vector3>(iCapacity);
        _meshUVs = new List<Vector4>(iCapacity);
        _meshColors = new List<Color>(iCapacity);
        _meshTriangles = new List<int>(iCapacity * 3 / 2);
    }

    /// <summary>
    /// A quad from its four corners (bottom-left, top-left, top-right, bottom-right) and the UV
    /// rectangle (u0, v0) to (u1, v1).
    /// </summary>
    public void AddRect(float x0, float y0, float x1, float y1, float x2, float y2, float x3, float y3, float u0, float v0, float u1, float v1, ref Color kColor)
    {
        AddVertex(x0, y0, 0f, u0, v0, 0f, 0f, ref kColor);
        AddVertex(x1, y1, 0f, u0, v1, 0f, 0f, ref kColor);
        AddVertex(x2, y2, 0f, u1, v1, 0f, 0f, ref kColor);
        AddVertex(x3, y3, 0f, u1, v0, 0f, 0f, ref kColor);
    }

    /// <summary>
    /// An axis-aligned quad from (xMin, yMin) to (xMax, yMax).
    /// </summary>
    public void AddRect(float xMin, float yMin, float xMax, float yMax, float u0, float v0, float u1, float v1, ref Color kColor)
    {
        AddRect(xMin, yMin, xMin, yMax, xMax, yMax, xMax, yMin, u0, v0, u1, v1, ref kColor);
    }

    /// <summary>
    /// A glyph quad: its box (minX, minY, maxX, maxY) moved to the label's position, the glyph's
    /// atlas UVs, and the font index and SDF config id in the UVs' z and w.
    /// </summary>
    public void AddVertexData(Vector4 kVertex, ref Vector2 kUvBL, ref Vector2 kUvTL, ref Vector2 kUvTR, ref Vector2 kUvBR, ref Vector3 kPos, ref Color kColor, float fFontIdx, float fSdfCfgId)
    {
        AddVertex(kPos.x + kVertex.x, kPos.y + kVertex.y, kPos.z, kUvBL.x, kUvBL.y, fFontIdx, fSdfCfgId, ref kColor);
        AddVertex(kPos.x + kVertex.x, kPos.y + kVertex.w, kPos.z, kUvTL.x, kUvTL.y, fFontIdx, fSdfCfgId, ref kColor);
        AddVertex(kPos.x + kVertex.z, kPos.y + kVertex.w, kPos.z, kUvTR.x, kUvTR.y, fFontIdx, fSdfCfgId, ref kColor);
        AddVertex(kPos.x + kVertex.z, kPos.y + kVertex.y, kPos.z, kUvBR.x, kUvBR.y, fFontIdx, fSdfCfgId, ref kColor);
    }

    private void AddVertex(float x, float y, float z, float u, float v, float fZ, float fW, ref Color kColor)
    {
        _meshVertices.Add(new Vector3(x, y, z));
        _meshUVs.Add(new Vector4(u, v, fZ, fW));
        _meshColors.Add(kColor);
    }

    public void UpdateTriangles()
    {
        _meshTriangles.Clear();
        for (int i = 0; i + 3 < _meshVertices.Count; i += 4)
        {
            _meshTriangles.Add(i);
            _meshTriangles.Add(i + 1);
            _meshTriangles.Add(i + 2);
            _meshTriangles.Add(i + 2);
            _meshTriangles.Add(i + 3);
            _meshTriangles.Add(i);
        }
    }

    public void ClearAll()
    {
        _meshVertices.Clear();
        _meshUVs.Clear();
        _meshColors.Clear();
        _meshTriangles.Clear();
    }

    public void Release()
    {
        ClearAll();
    }
}
