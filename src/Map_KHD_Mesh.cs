/*
 * Builds one batched HUD mesh for the map from named sprites that all share a single material.
 * InitMap must run first, because it supplies the material, the vertex buffer and the sprite
 * cache. After that, each redraw clears the vertices with InitMeshes, issues DrawImg calls and
 * finishes with UpdateMesh, which rebuilds triangles and notifies listeners. DrawImg gets or
 * starts loading the sprite through GetSprite and then appends quads by sprite type: one quad for
 * simple sprites and text, or a 3×3 grid for sliced ones. Because the material is shared, its main
 * texture is whichever sprite texture was requested or loaded last. Release returns the pooled
 * dictionary and clears the callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class Map_KHD_Mesh : MapHudMeshBase
{
    public MMeshVertexData VertexData;

    /// <summary>
    /// Only stores the completion callback. Material, vertex data and sprite cache stay null until
    /// InitMap.
    /// </summary>
    public Map_KHD_Mesh(string kMeshName, Action kInitCompleteCb = null)
    {
        this.mInitCompleteCb = kInitCompleteCb;
        this.mInited = false;
    }

    /// <summary>
    /// Null until InitMap has run.
    /// </summary>
    public MMeshVertexData GetVertexData()
    {
        return this.VertexData;
    }

    private Dictionary<string, SpriteTypeData> mSpriteDict;
    private HUD_IResHandle mResHandle;
    private Material mMaterial;
    public Material GetMaterial()
    {
        return this.mMaterial;
    }

    private Action mInitCompleteCb;
    private bool mInited;

    public bool IsInited
    {
        get { return this.mInited; }
    }

    private uint mInitCount;
    /// <summary>
    /// Rejects zero and negative values with a logged error and keeps the previous scale.
    /// DrawSliced multiplies sprite size, padding and border by this value.
    /// </summary>
    public void SetScale(float a)
    {
        if (a <= 0)
        {
            MSingleton<MDebug>.singleton.AddErrorLogF("invalid size {0}", a);
            return;
        }
        this.mScale = a;
    }

    private float mScale = 1f;
    private float mWidth = 1f;
    private float mHeight = 1f;
    /// <summary>
    /// Width and height multipliers used by DrawText to size its quad; they are stored without
    /// validation.
    /// </summary>
    public void SetSize(float a, float b)
    {
        this.mWidth = a;
        this.mHeight = b;
    }

    Action mOnUpdated;

    /// <summary>
    /// Mirrors the material's texture by flipping the sign of its scale and shifting its offset by
    /// 1 on that axis, so UVs stay in 0..1. For FlipX, u becomes 1 − u, so 0.25 maps to 0.75. This
    /// needs mMaterial, so call it only after InitMap. A value outside the four cases leaves the
    /// material as it was.
    /// </summary>
    public void SetFlip(MapFlipType a)
    {
        switch (a)
        {
            case MapFlipType.None:
                this.mMaterial.mainTextureScale = Vector2.one;
                this.mMaterial.mainTextureOffset = Vector2.zero;
                break;

            case MapFlipType.FlipX:
                this.mMaterial.mainTextureScale = new Vector2(-1f, 1f);
                this.mMaterial.mainTextureOffset = new Vector2(1, 0f);
                break;

            case MapFlipType.FlipY:
                this.mMaterial.mainTextureScale = new Vector2(1f, -1f);
                this.mMaterial.mainTextureOffset = new Vector2(0f, 1);
                break;

            case MapFlipType.FlipXY:
                this.mMaterial.mainTextureScale = -Vector2.one;
                this.mMaterial.mainTextureOffset = Vector2.one;
                break;
        }
    }

    /// <summary>
    /// Stores the material, creates vertex data with a capacity argument of 512, takes the sprite
    /// dictionary from a pool and marks the mesh as initialized. The completion callback runs once
    /// and is cleared, so it cannot fire a second time.
    /// </summary>
    public void InitMap(Material a)
    {
        if (this.mInitCount > 0)
        {
            MSingleton<MDebug>.singleton.AddErrorLogF("Duplicate init MHUDMapMesh");
            return;
        }
        this.mMaterial = a;
        this.VertexData = new MMeshVertexData(512);
        this.mSpriteDict = MDictionaryPool<string, SpriteTypeData>.Get();
        this.mInited = true;
        if (this.mInitCompleteCb != null)
        {
            this.mInitCompleteCb();
            this.mInitCompleteCb = null;
        }
    }
    /// <summary>
    /// Clears all vertices so the next batch of DrawImg calls starts from an empty mesh.
    /// </summary>
    public void InitMeshes()
    {
        this.VertexData.ClearAll();
    }
    /// <summary>
    /// Removing before adding keeps registration idempotent: registering the same delegate twice
    /// still leaves exactly one subscription.
    /// </summary>
    public void AddUpdateListener(Action a)
    {
        this.mOnUpdated -= a;
        this.mOnUpdated += a;
    }

    public void RemoveUpdateListener(Action a)
    {
        this.mOnUpdated -= a;
    }

    /// <summary>
    /// Returns null for an empty name or before InitMap. On a cache hit it switches the shared
    /// material to that sprite's texture if the texture differs and is non-null. On a miss it adds
    /// the entry to the cache at once and starts loading, so repeat calls during the load get the
    /// same entry. The load callback is SetTexture if the material has no texture yet, otherwise
    /// ReplaceTexture.
    /// </summary>
    public SpriteTypeData GetSprite(string a)
    {
        if (string.IsNullOrEmpty(a))
        {
            return null;
        }
        if (this.mSpriteDict == null)
        {
            return null;
        }
        SpriteTypeData mHUDMapMesh;
        if (this.mSpriteDict.TryGetValue(a, out mHUDMapMesh))
        {
            if (this.mMaterial.mainTexture == null || !this.mMaterial.mainTexture.Equals(mHUDMapMesh.spriteTexture))
            {
                if (mHUDMapMesh.spriteTexture != null)
                {
                    this.mMaterial.mainTexture = mHUDMapMesh.spriteTexture;
                }
            }
            return mHUDMapMesh;
        }
        mHUDMapMesh = new SpriteTypeData();
        if (this.mMaterial.mainTexture == null)
        {
            mHUDMapMesh.Load(a, new Action<Texture>(SetTexture));
        }
        else
        {
            mHUDMapMesh.Load(a, new Action<Texture>(ReplaceTexture));
        }
        this.mSpriteDict.Add(a, mHUDMapMesh);
        return mHUDMapMesh;
    }
    public void DrawImg(string a, Vector2 b, Vector2 c, Quaternion d, Vector4 e)
    {
        this.DrawImg(a, b, c, d, e, Color.white);
    }
    /// <summary>
    /// Skips sprites that are missing or still loading, and logs and skips any non-positive scale
    /// component. Tiled and nine-sliced sprites are drawn exactly like sliced ones. The crop/UV
    /// vector e is used only by the simple and text paths.
    /// </summary>
    public void DrawImg(string a, Vector2 b, Vector2 c, Quaternion d, Vector4 e, Color g)
    {
        SpriteTypeData a2 = this.GetSprite(a);
        if (a2 == null || a2.IsLoading)
        {
            return;
        }
        if (c.x <= 0f || c.y <= 0f)
        {
            MSingleton<MDebug>.singleton.AddErrorLogF("spriteName:{0},scale:{1} invalid!!!", a, c);
            return;
        }
        switch (a2.type)
        {
            case SpriteTypeData.Type.Simple:
                this.DrawSimple(a2, ref b, ref c, ref d, ref e, ref g);
                return;

            case SpriteTypeData.Type.Sliced:
            case SpriteTypeData.Type.Tiled:
            case SpriteTypeData.Type.NineSliced:
                this.DrawSliced(a2, ref b, ref c, ref d, ref g);
                return;

            case SpriteTypeData.Type.Text:
                this.DrawText(a2, ref b, ref c, ref d, ref e, ref g);
                return;
            default:
                return;
        }
    }
    /// <summary>
    /// Triangles are rebuilt before listeners run, so listeners see the finished mesh.
    /// </summary>
    public void UpdateMesh()
    {
        this.VertexData.UpdateTriangles();
        if (this.mOnUpdated != null)
        {
            this.mOnUpdated();
        }
    }
    /// <summary>
    /// Uninits every cached sprite before returning the dictionary to the pool. After this,
    /// GetSprite returns null, so DrawImg does nothing.
    /// </summary>
    public void Release()
    {
        this.VertexData.Release();
        if (this.mResHandle != null)
        {
            MSingleton<HUD_DisplayMgr>.singleton.GetResLoader().UnLoad(this.mResHandle);
            this.mResHandle = null;
        }
        if (this.mMaterial)
        {
            this.mMaterial.mainTexture = null;
            this.mMaterial = null;
        }
        if (this.mSpriteDict != null)
        {
            foreach (KeyValuePair<string, SpriteTypeData> item in this.mSpriteDict)
            {
                item.Value.Uninit();
            }
            MDictionaryPool<string, SpriteTypeData>.Release(this.mSpriteDict);
            this.mSpriteDict = null;
        }
        this.mInitCompleteCb = null;
        this.mOnUpdated = null;
    }
    /// <summary>
    /// If left plus right border reaches the width, both are scaled so their sum equals the width,
    /// and the same is done vertically. For example, borders of 30 and 50 on a width of 40 give a
    /// factor of 0.5, producing 15 and 25. This keeps the middle slice from having negative size.
    /// </summary>
    private static Vector4 ClampBorder(Vector4 a, ref Vector2 b)
    {
        float num = a.x + a.z;
        if (num >= b.x)
        {
            float num2 = b.x / num;
            a.x *= num2;
            a.z *= num2;
        }
        num = a.y + a.w;
        if (num >= b.y)
        {
            float num3 = b.y / num;
            a.y *= num3;
            a.w *= num3;
        }
        return a;
    }
    private void ScaleVector2(ref Vector2 a, ref Vector2 b)
    {
        a.x *= b.x;
        a.y *= b.y;
    }
    /// <summary>
    /// x and z (left, right) scale with the horizontal factor; y and w (bottom, top) scale with the
    /// vertical factor.
    /// </summary>
    private void ScaleVector4(ref Vector4 a, ref Vector2 b)
    {
        a.x *= b.x;
        a.y *= b.y;
        a.z *= b.x;
        a.w *= b.y;
    }
    /// <summary>
    /// Starts from the sprite's half-size corners, inset by padding, rotated by d, multiplied
    /// component-wise by c and moved to b. Then e crops position and UV by the same fractions: e =
    /// (0, 0, 1, 1) draws the whole sprite, and (0.5, 0, 1, 1) keeps only its right half. The quad
    /// is passed bottom-left, top-left, top-right, bottom-right.
    /// </summary>
    private void DrawSimple(SpriteTypeData a, ref Vector2 b, ref Vector2 c, ref Quaternion d, ref Vector4 e, ref Color g)
    {
        float num = a.size.x / 2f;
        float num2 = a.size.y / 2f;
        // The quaternion rotates the vector as a Vector3 with z = 0, and the cast back drops z.
        // Scaling by c happens after rotation.
        Vector2 lhs = (Vector2)(d * new Vector2(-num + a.padding.x, -num2 + a.padding.y)) * c;
        Vector2 vector = b + lhs;
        lhs = (Vector2)(d * new Vector2(num - a.padding.z, num2 - a.padding.w)) * c;
        Vector2 vector2 = b + lhs;
        float num3 = a.m_UVScratch[3].x - a.m_UVScratch[0].x;
        float num4 = a.m_UVScratch[3].y - a.m_UVScratch[0].y;
        float num5 = a.m_UVScratch[0].x + num3 * e[0];
        float num6 = a.m_UVScratch[0].y + num4 * e[1];
        float num7 = a.m_UVScratch[3].x - num3 * (1f - e[2]);
        float num8 = a.m_UVScratch[3].y - num4 * (1f - e[3]);
        float width = vector2.x - vector.x;
        float height = vector2.y - vector.y;
        vector.x += width * e[0];
        vector.y += height * e[1];
        vector2.x -= width * (1f - e[2]);
        vector2.y -= height * (1f - e[3]);
        Vector2 b2 = new Vector2(vector.x, vector2.y);
        Vector2 b3 = new Vector2(vector2.x, vector.y);
        this.AddQuad(ref vector, ref b2, ref vector2, ref b3, ref num5, ref num6, ref num7, ref num8, ref g);
    }
    /// <summary>
    /// Forwards four corner positions, the UV minimum (e, g), the UV maximum (h, i) and the color.
    /// </summary>
    private void AddQuad(ref Vector2 a, ref Vector2 b, ref Vector2 c, ref Vector2 d, ref float e, ref float g, ref float h, ref float i, ref Color l)
    {
        this.VertexData.AddRect(a.x, a.y, b.x, b.y, c.x, c.y, d.x, d.y, e, g, h, i, ref l);
    }
    /// <summary>
    /// Static scratch array reused by every DrawSliced call on every instance. Its contents are
    /// meaningful only inside one call.
    /// </summary>
    private static readonly int CornerCount = 4;
    private static readonly Vector2[] sCorners = new Vector2[CornerCount];
    /// <summary>
    /// Builds four corner stops per axis: the padding start, the left/bottom border, the size minus
    /// the right/top border, and the size minus the padding. They are centered on half the size,
    /// rotated and moved to b. The nested loops then emit 3×3 rects whose UVs come from the
    /// matching m_UVScratch entries. For a 100-wide sprite with 20-unit borders and no padding, the
    /// x stops are −50, −30, 30, 50, so the corners keep their size while the middle stretches.
    /// </summary>
    private void DrawSliced(SpriteTypeData a, ref Vector2 b, ref Vector2 c, ref Quaternion d, ref Color e)
    {
        Vector2 vector = a.size * this.mScale;
        this.ScaleVector2(ref vector, ref c);
        Vector2 b2 = vector * 0.5f;
        Vector4 vector2 = a.padding * this.mScale;
        this.ScaleVector4(ref vector2, ref c);
        Vector4 vector3 = a.border * this.mScale;
        this.ScaleVector4(ref vector3, ref c);
        Vector4 vector4 = ClampBorder(vector3, ref vector);
        Map_KHD_Mesh.sCorners[0].Set(vector2.x, vector2.y);
        Map_KHD_Mesh.sCorners[3].Set(vector.x - vector2.z, vector.y - vector2.w);
        Map_KHD_Mesh.sCorners[1].x = vector4.x;
        Map_KHD_Mesh.sCorners[1].y = vector4.y;
        Map_KHD_Mesh.sCorners[2].x = vector.x - vector4.z;
        Map_KHD_Mesh.sCorners[2].y = vector.y - vector4.w;
        for (int i = 0; i < Map_KHD_Mesh.CornerCount; i++)
        {
            Map_KHD_Mesh.sCorners[i] = (Vector2)(d * (Map_KHD_Mesh.sCorners[i] - b2));
            Map_KHD_Mesh.sCorners[i] += b;
        }
        for (int j = 0; j < Map_KHD_Mesh.CornerCount - 1; j++)
        {
            for (int k = 0; k < Map_KHD_Mesh.CornerCount - 1; k++)
            {
                this.VertexData.AddRect(Map_KHD_Mesh.sCorners[j].x, Map_KHD_Mesh.sCorners[k].y, Map_KHD_Mesh.sCorners[j].x, Map_KHD_Mesh.sCorners[k + 1].y, Map_KHD_Mesh.sCorners[j + 1].x, Map_KHD_Mesh.sCorners[k + 1].y, Map_KHD_Mesh.sCorners[j + 1].x, Map_KHD_Mesh.sCorners[k].y, a.m_UVScratch[j].x, a.m_UVScratch[k].y, a.m_UVScratch[j + 1].x, a.m_UVScratch[k + 1].y, ref e);
            }
        }
    }
    /// <summary>
    /// Emits one quad centered on the mesh origin, sized as the sprite size times mWidth and
    /// mHeight. e is used directly as UV minimum (x, y) and maximum (z, w).
    /// </summary>
    private void DrawText(SpriteTypeData a, ref Vector2 b, ref Vector2 c, ref Quaternion d, ref Vector4 e, ref Color g)
    {
        Vector2 size = a.size;
        size.x *= this.mWidth;
        size.y *= this.mHeight;
        this.VertexData.AddRect(-size.x / 2f, -size.y / 2f, size.x / 2f, size.y / 2f, e.x, e.y, e.z, e.w, ref g);
    }
    /// <summary>
    /// Used when the material had no texture at request time; it overwrites the texture
    /// unconditionally.
    /// </summary>
    private void SetTexture(Texture a)
    {
        this.mMaterial.mainTexture = a;
    }
    /// <summary>
    /// Swaps the texture only when the new one is non-null and differs from the current one.
    /// </summary>
    private void ReplaceTexture(Texture a)
    {
        if (this.mMaterial.mainTexture == null || !this.mMaterial.mainTexture.Equals(a))
        {
            if (a != null)
            {
                this.mMaterial.mainTexture = a;
            }
        }
    }
}
