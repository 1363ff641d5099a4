/*
 * Groups up to four HUD meshes (background, sprites, text and area decoration) for one map view
 * and forwards drawing, updating and release to them. SetConfig should come first, since
 * InitBgMesh and InitAreaMesh read FlipType and InitTxtMesh keeps a reference to the config. Each
 * Init method does nothing while the map is disabled. Every later call null-checks its mesh, so a
 * mesh that was never created is silently skipped. A redraw cycle is InitMeshImpl, then
 * Draw/AddToText calls, then UpdateMeshImpl; UninitImpl tears everything down.
 */
using UnityEngine;

public class Obf_jA
{
    private Map_KHD_Mesh mBgMesh;
    private Map_KHD_Mesh mSpriteMesh;
    private Map_KHD_Txt mTextMesh;
    private Map_KHD_Mesh mDecorateMesh;
    private MapViewConfig mConfig;

    public Map_KHD_Mesh BgHudMesh
    {
        get { return mBgMesh; }
    }

    public Map_KHD_Mesh SpriteHudMesh
    {
        get { return mSpriteMesh; }
    }

    public Map_KHD_Txt TxtHudMesh
    {
        get { return mTextMesh; }
    }

    public Map_KHD_Mesh AreaHudMesh
    {
        get { return mDecorateMesh; }
    }

    /// <summary>
    /// Prefix used to build each mesh's name.
    /// </summary>
    private string mMeshName = "";
    public Obf_jA(string kName)
    {
        mMeshName = kName;
    }

    public void SetConfig(MapViewConfig a)
    {
        this.mConfig = a;
    }

    /// <summary>
    /// Copies the source material so that SetFlip changes only this mesh's copy. Flip is applied
    /// after InitMap because SetFlip needs the material.
    /// </summary>
    public void InitAreaMesh()
    {
        if (!MSingleton<MapObjMgr>.singleton.IsMapEnabled)
        {
            return;
        }

        Material mat = new Material(MSingleton<MapObjMgr>.singleton.Obf_A);

        mDecorateMesh = new Map_KHD_Mesh(mMeshName + "_DecorateMesh");

        mDecorateMesh.InitMap(mat);
        mDecorateMesh.SetFlip(this.mConfig.FlipType);
    }

    public void InitBgMesh()
    {
        if (!MSingleton<MapObjMgr>.singleton.IsMapEnabled)
        {
            return;
        }

        Material mat = new Material(MSingleton<MapObjMgr>.singleton.Obf_A);

        mBgMesh = new Map_KHD_Mesh(mMeshName + "_BgMesh");

        mBgMesh.InitMap(mat);
        mBgMesh.SetFlip(this.mConfig.FlipType);
    }

    /// <summary>
    /// The sprite mesh uses a different source material and is never flipped, either here or by
    /// SetFlip.
    /// </summary>
    public void InitSpriteMesh()
    {
        if (!MSingleton<MapObjMgr>.singleton.IsMapEnabled)
        {
            return;
        }

        Material mat = new Material(MSingleton<MapObjMgr>.singleton.Obf_a);

        mSpriteMesh = new Map_KHD_Mesh(mMeshName + "_SpriteMesh");

        mSpriteMesh.InitMap(mat);
    }

    /// <summary>
    /// Looks up the font list and text settings by key. The `as` casts yield null for a missing or
    /// mismatched entry, and the material line would then throw. The text mesh keeps the config
    /// reference itself, not a copy.
    /// </summary>
    public void InitTxtMesh()
    {
        if (!MSingleton<MapObjMgr>.singleton.IsMapEnabled)
        {
            return;
        }

        MapConfigData configData = MSingleton<MapObjMgr>.singleton.Obf_b;

        MNameToFontList nameToFontList = configData.GetConfigData("NameToFontList") as MNameToFontList;

        MTextConfigData textConfigData = configData.GetConfigData("MapTxt") as MTextConfigData;

        Material mat = new Material(nameToFontList.GetData(EFontName.MapName).font.FontMaterial);

        MapTextFontCache hUDMapMesh = new MapTextFontCache();

        mTextMesh = new Map_KHD_Txt(mMeshName + "_TxtMesh");
        mTextMesh.Init(hUDMapMesh, mat, textConfigData, 2);
        mTextMesh.visible = true;
        mTextMesh.config = this.mConfig;
    }

    public void InitMeshImpl()
    {
        mBgMesh?.InitMeshes();
        mSpriteMesh?.InitMeshes();
        mTextMesh?.InitMeshes();
        mDecorateMesh?.InitMeshes();
    }

    /// <summary>
    /// default(Color) is transparent black and is treated as "no color given", so it becomes white;
    /// transparent black therefore cannot be requested.
    /// </summary>
    public void DrawToSprite(string a, Vector2 b, Vector2 c, Quaternion d, Vector4 e, Color g = default)
    {
        if (mSpriteMesh == null)
        {
            return;
        }

        if (g == default(Color))
        {
            g = Color.white;
        }

        this.mSpriteMesh.DrawImg(a, b, c, d, e, g);
    }

    /// <summary>
    /// A zero vector means "whole image" and becomes (0, 0, 1, 1). The image is drawn at the origin
    /// with unit scale and no rotation; Vector3.one converts to a Vector2 of (1, 1). Passing (0, 0,
    /// 0.5, 1) draws the left half.
    /// </summary>
    public void DrawToBG(string a, Vector4 b = default)
    {
        if (mBgMesh == null)
        {
            return;
        }

        if (b == default(Vector4))
        {
            b = new Vector4(0, 0, 1, 1);
        }

        this.mBgMesh.DrawImg(a, Vector2.zero, Vector3.one, Quaternion.identity, b);
    }

    public void DrawToArea(string a, Vector4 b = default)
    {
        if (this.mDecorateMesh == null)
        {
            return;
        }

        if (b == default(Vector4))
        {
            b = new Vector4(0, 0, 1, 1);
        }

        this.mDecorateMesh.DrawImg(a, Vector2.zero, Vector3.one, Quaternion.identity, b);
    }

    /// <summary>
    /// If AllocText returns no node, the text is dropped silently.
    /// </summary>
    public void AddToText(string a, Vector2 b, Color c, float d = 1f)
    {
        if (mTextMesh == null)
        {
            return;
        }
        MDoublyList<MTextData>.ListNode aa = mTextMesh.AllocText();

        if (aa == null)
        {
            return;
        }

        aa.data.Context = a;
        aa.data.Position = b;
        aa.data.TextColor = c;
        aa.data.Scale = d;
        aa.data.Visible = true;
    }

    public void UpdateMeshImpl()
    {
        this.mBgMesh?.UpdateMesh();
        this.mSpriteMesh?.UpdateMesh();
        this.mTextMesh?.UpdateMesh();
        this.mDecorateMesh?.UpdateMesh();
    }

    /// <summary>
    /// Nulls each mesh after releasing it, so later Draw and Update calls become no-ops. Clearing
    /// mConfig means SetConfig is needed again before InitBgMesh or InitAreaMesh.
    /// </summary>
    public void UninitImpl()
    {
        this.mBgMesh?.Release();
        this.mBgMesh = null;

        this.mSpriteMesh?.Release();
        this.mSpriteMesh = null;

        this.mTextMesh?.Release();
        this.mTextMesh = null;

        this.mDecorateMesh?.Release();
        this.mDecorateMesh = null;

        this.mConfig = null;
    }

    /// <summary>
    /// The text mesh is not resized here. Among the three meshes it reaches, only DrawText reads
    /// this size.
    /// </summary>
    public void SetSize(float a, float b)
    {
        mBgMesh?.SetSize(a, b);
        mSpriteMesh?.SetSize(a, b);
        mDecorateMesh?.SetSize(a, b);
    }

    /// <summary>
    /// Only the background and area meshes are re-flipped. mConfig.FlipType is not updated, so a
    /// later InitBgMesh or InitAreaMesh applies the config value instead.
    /// </summary>
    public void SetFlip(MapFlipType a)
    {
        mBgMesh?.SetFlip(a);
        mDecorateMesh?.SetFlip(a);
    }
}
