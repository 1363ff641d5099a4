/*
 * Stores the markers drawn on the minimap and the big map, and supplies the SDF fonts used for map
 * text. MapObjectPool keeps each MapObjectData in one dictionary per MapObjType, indexed by the
 * type's integer value, plus an id-to-type dictionary that every lookup goes through first, and
 * adds to and removes from both together. Data objects are taken from and returned to
 * MCommonObjectPool, and Lua callers set their fields by id. MapTextFontCache loads a primary SDF
 * font and its fallbacks, binds their atlases to a material and picks, for each character, the
 * first font that has it. MapObjectKey pairs a type with an id and orders by type, then by id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//人物、任务点、特效等数据
public class MapObjectData
{
    //地图对象类型
    public MapObjType type;

    //跟随特定destTrans的transform
    public Transform followTransform;

    //对象在地图上的位置  followTransform == null 时生效
    public Vector2 position;

    //缩放比例
    public Vector2 scale;
    public Quaternion rotation;

    //预制体素材名称
    public string prefabName;

    //图对象名称，预制体一般不会变，Sprite会变
    public string picName;

    //UI对象位移和缩放。其中position是用来控制“存储”在对象在画布上的位置（偏移量）
    public Vector2 uiPosition;

    public Vector2 uiScale;

    //控制UI对象在画布的可见（缩放和显隐）
    public bool visible;

    public bool supportAnimation; //是否支持动画

    public Vector4 uvRect;
    public Color color;
    public bool extraFlag;
    public Vector2 extraOffset;

    /// <summary>
    /// For a followed object this returns the transform's world x and z, so a target at (3, 5, 7)
    /// gives (3, 7); otherwise it returns the stored position.
    /// </summary>
    public Vector2 worldPosition
    {
        get
        {
            if (followTransform != null)
            {
                return new Vector2(followTransform.position.x, followTransform.position.z);
            }

            return position;
        }
    }

    //重置
    public void Reset()
    {
        // AddObject and AddFollowObject call this on each pooled instance before use. uiPosition
        // and uiScale go back to (1, 1), scale to zero and uvRect to the full 0 to 1 rectangle.
        type = MapObjType.None;
        followTransform = null;
        position = Vector2.zero;
        scale = Vector2.zero;
        rotation = Quaternion.identity;
        prefabName = null;
        picName = null;
        uiPosition = Vector2.one;
        uiScale = Vector2.one;
        visible = true;
        supportAnimation = false;
        uvRect = new Vector4(0, 0, 1, 1);
        color = Color.white;
        extraFlag = false;
        extraOffset = Vector2.zero;
    }
}

//地图对象类型，即对象组  小地图和大地图上的物件统称“地图对象”
public readonly struct MapObjectKey : IEquatable<MapObjectKey>, IComparable<MapObjectKey>
{
    public readonly MapObjType type;

    public readonly ulong id;

    public MapObjectKey(MapObjType eType, ulong iId)
    {
        type = eType;
        id = iId;
    }

    /// <summary>
    /// Two keys are equal when both the type and the id match.
    /// </summary>
    public bool Equals(MapObjectKey kOther)
    {
        return this.type == kOther.type &&
               this.id == kOther.id;
    }

    /// <summary>
    /// Orders by type first and by id within a type, so a key of type 2 sorts after any key of type
    /// 1 whatever its id.
    /// </summary>
    public int CompareTo(MapObjectKey kOther)
    {
        if (this.type != kOther.type)
        {
            return this.type >= kOther.type ? 1 : -1;
        }

        return this.id >= kOther.id ? 1 : -1;
    }
}

public class MapTextFontCache
{
    /// <summary>
    /// Index 0 is the primary font and later entries are its fallbacks, in lookup priority order.
    /// </summary>
    public List<HUD.Font.SdfFont> _kFonts;
    public Material _kMaterial;
    private MTextConfigData _kTextConfigData;

    /// <summary>
    /// Shader property ids are resolved once and shared by all instances.
    /// </summary>
    public static int OutlineColorId = Shader.PropertyToID("outline_color");
    public static int OutlineThicknessId = Shader.PropertyToID("outline_thickness");
    public static int OutlineDilateId = Shader.PropertyToID("outline_dilate");

    public static int UnderlayColorId = Shader.PropertyToID("underlay_color");
    public static int UnderlayOffsetXId = Shader.PropertyToID("underlay_offsetx");
    public static int UnderlayOffsetYId = Shader.PropertyToID("underlay_offsety");
    public static int UnderlayDilateId = Shader.PropertyToID("underlay_dilate");
    public static int UnderlaySoftnessId = Shader.PropertyToID("underlay_softness");

    /// <summary>
    /// Eight texture slots, one for each font index below MaxFontCount.
    /// </summary>
    public static List<int> FontTexIds = new List<int>()
    {
        Shader.PropertyToID("_FontTex1"), Shader.PropertyToID("_FontTex2"), Shader.PropertyToID("_FontTex3"),
        Shader.PropertyToID("_FontTex4"), Shader.PropertyToID("_FontTex5"), Shader.PropertyToID("_FontTex6"),
        Shader.PropertyToID("_FontTex7"), Shader.PropertyToID("_FontTex8")
    };

    public static Vector2 FallbackFontParam = new Vector2(2, 2);
    public static int MaxFontCount = 8;

    //缓存字符映射的最优字体
    public Dictionary<char, byte> _charFontIndexCache;

    private static HUD.Font.CharacterInfo s_emptyCharacterInfo;

    /// <summary>
    /// The config is applied and the subscription made right away, while the fonts arrive through
    /// the load callback. Until then _kFonts is null and GetCharacterInfo returns -1. Release is
    /// needed to drop the OnSDFConfigChanged subscription.
    /// </summary>
    public void Init(Material kMat, MTextConfigData kTextConfigData)
    {
        _kMaterial = kMat;
        _kTextConfigData = kTextConfigData;
        this._charFontIndexCache = new Dictionary<char, byte>();

        UT_ResourceLoadManager.Instance.BaseLoadUObject("sdf font.asset", 7, CallBack);

        void CallBack(UnityEngine.Object asset)
        {
            if (asset is HUD.Font.SdfFont kSdfFont)
            {
                this.OnSdfFontLoaded(kSdfFont, kMat);
            }
        }

        this.ApplyTextConfig(kMat, kTextConfigData);

        MTextConfigData.OnSDFConfigChanged += this.OnSDFConfigChanged;
    }

    private void OnSdfFontLoaded(HUD.Font.SdfFont kSdfFont, Material kMat)
    {
        //加载主要字体
        this._kFonts = new List<HUD.Font.SdfFont>() { kSdfFont };
        //加载后备字体
        List<TMPro.TMP_FontAsset> kFallbackFonts = kSdfFont.GetFallbackFont();
        // Every font's atlas texture is bound, the primary one's too when there are no fallbacks.
        // Fonts past MaxFontCount, which is 8, stay in the list but have no texture slot.
        if (kFallbackFonts != null && kFallbackFonts.Count > 0)
        {
            for (int i = 0; i < kFallbackFonts.Count; i++)
            {
                HUD.Font.SdfFont fallbackFont = ScriptableObject.CreateInstance<HUD.Font.SdfFont>();
                // Each fallback TMP font is wrapped in a new SdfFont, created at runtime with
                // FallbackFontParam.
                fallbackFont.Init(kFallbackFonts[i], FallbackFontParam);
                this._kFonts.Add(fallbackFont);
            }
        }

        for (int i = 0; i < this._kFonts.Count && i < MaxFontCount; i++)
        {
            kMat.SetTexture(FontTexIds[i], this._kFonts[i].GetFontAtlasTex());
        }
    }

    private void ApplyTextConfig(Material kMat, MTextConfigData kTextConfigData)
    {
        //字体缩放
        float mFontScale = 0.8f;
        // Underlay offsets are scaled by 0.25 and this factor, so an offset of 2 becomes 2 × 0.25
        // × 0.626 = 0.313. Dilate and softness use this factor alone, and outline values use
        // mFontScale.
        float fSDFScale = 0.626f;

        // Each value goes to the material as a one-element array through SetColorArray or
        // SetFloatArray.
        Color[] aoc = new[] { kTextConfigData.SdfOutlineColor };
        float[] afs0 = new[] { kTextConfigData.SdfOutlineThickness * mFontScale };
        float[] afs1 = new[] { kTextConfigData.SdfOutlineDilate * mFontScale };
        Color[] aou = new[] { kTextConfigData.SdfUnderlayColor };
        float[] afu0 = new[] { kTextConfigData.SdfUnderlayOffsetX * 0.25f * fSDFScale };
        float[] afu1 = new[] { kTextConfigData.SdfUnderlayOffsetY * 0.25f * fSDFScale };
        float[] afu2 = new[] { kTextConfigData.SdfUnderlayDilate * fSDFScale };
        float[] afu3 = new[] { kTextConfigData.SdfUnderlaySoftness * fSDFScale };
        kMat.SetColorArray(OutlineColorId, aoc);
        kMat.SetFloatArray(OutlineThicknessId, afs0);
        kMat.SetFloatArray(OutlineDilateId, afs1);

        kMat.SetColorArray(UnderlayColorId, aou);
        kMat.SetFloatArray(UnderlayOffsetXId, afu0);
        kMat.SetFloatArray(UnderlayOffsetYId, afu1);
        kMat.SetFloatArray(UnderlayDilateId, afu2);
        kMat.SetFloatArray(UnderlaySoftnessId, afu3);
    }

    /// <summary>
    /// After this, GetCharacterInfo returns -1, because _kFonts is null.
    /// </summary>
    public void Release()
    {
        MTextConfigData.OnSDFConfigChanged -= this.OnSDFConfigChanged;
        _kMaterial = null;
        _kTextConfigData = null;
        this._charFontIndexCache = null;
        this._kFonts = null;
    }

    private void OnSDFConfigChanged(MTextConfigData kTextConfigData)
    {
        // Events for other config objects, or events arriving after Release, are ignored.
        if (kTextConfigData == _kTextConfigData && _kMaterial != null)
        {
            this.ApplyTextConfig(this._kMaterial, kTextConfigData);
        }
    }

    public int GetCharacterInfo(char cCharacter, out HUD.Font.CharacterInfo kCharacterInfo, int iStyle = 0,
        HUD.Font.FontStyle eFontStyle =
            HUD.Font.FontStyle.Normal, char cCharacterReplacement = '\0')
    {
        int iRst = -1;
        //没有主要字体（不存在的地方字体库都为空），直接退出处理
        if (this._kFonts == null)
        {
            kCharacterInfo = s_emptyCharacterInfo;
            return iRst;
        }

        // The cache is keyed by the character alone, so iStyle and eFontStyle do not affect which
        // font is chosen.
        if (this._charFontIndexCache.ContainsKey(cCharacter))
        {
            iRst = this._charFontIndexCache[cCharacter];
        }
        else
        {
            // Fonts are scanned in list order, and only a hit is cached; a character found first
            // in the second fallback gets index 2.
            for (byte b = 0; b < this._kFonts.Count; b++)
            {
                //遍历字体，查找最优字体（越靠前越优）
                if (this._kFonts[b].HasCharacter(cCharacter))
                {
                    this._charFontIndexCache.Add(cCharacter, b);
                    iRst = b;
                    break;
                }
            }
        }

        // A character that no font has gives the empty info and -1, and it is searched again on
        // the next call.
        if (iRst < 0)
        {
            kCharacterInfo = s_emptyCharacterInfo;
        }
        else
        {
            this._kFonts[iRst].GetCharacterInfo(cCharacter, out kCharacterInfo, iStyle, eFontStyle,
                cCharacterReplacement);
        }

        return iRst;
    }
}

[LuaWhiteList]
public class MapObjectPool
{
    /// <summary>
    /// One dictionary per type value, indexed by (int)MapObjType, so a type value must be below
    /// _typeCount.
    /// </summary>
    private Dictionary<ulong, MapObjectData>[] _typeDictionaries;
    /// <summary>
    /// Every id lookup, removal and duplicate check goes through this map before the per-type
    /// dictionaries.
    /// </summary>
    private Dictionary<ulong, MapObjType> _idToType;
    /// <summary>
    /// Reused buffer for RemoveObjectsByMask.
    /// </summary>
    private List<ulong> _tempIds;

    /// <summary>
    /// Starts at zero and only counts down, as GenerateId shows.
    /// </summary>
    private ulong _autoId = 0;
    private int _typeCount;

    //4、18、24相继发现问题，新增类型，需要增加此值
    public bool Init()
    {
        // Init must run before any other member, because they all use the collections created
        // here; with 24, the valid type values are 0 to 23.
        this._typeCount = 24;
        _typeDictionaries = new Dictionary<ulong, MapObjectData>[_typeCount];
        for (int i = 0; i < _typeCount; ++i)
        {
            _typeDictionaries[i] = new Dictionary<ulong, MapObjectData>();
        }

        _idToType = new Dictionary<ulong, MapObjType>();
        _tempIds = new List<ulong>();
        return true;
    }

    public void Reset()
    {
        Clear();
    }

    public ulong GenerateId()
    {
        // Decrementing from 0 wraps to ulong.MaxValue, so generated ids start at
        // 18446744073709551615 and count down, skipping ids already registered.
        do
        {
            _autoId--;
        } while (_idToType.ContainsKey(_autoId));

        return _autoId;
    }

    public ulong GetTypeMask(MapObjType type)
    {
        // Type 3 gives 1 << 3 = 8; values of 64 or more log an error and give an empty mask.
        var offset = (int)type;
        // 检查偏移是否超出64位范围
        if (offset >= 64)
        {
            MSingleton<MDebug>.singleton.AddErrorLogF("MapObjType {0} exceeds 64-bit mask range", type);
            return 0;
        }
        return 1UL << offset;
    }

    //以u64为最大值
    public ulong GetTypesMask(params MapObjType[] aTypes)
    {
        // Type values 1 and 3 give 2 | 8 = 10, and an empty argument list gives 0.
        ulong ulMask = 0;
        foreach (var type in aTypes)
        {
            ulMask |= GetTypeMask(type);
        }

        return ulMask;
    }

    public MapObjectData GetData(ulong iId)
    {
        // An unknown id returns null without touching the per-type dictionaries.
        if (_idToType.TryGetValue(iId, out MapObjType type))
        {
            int i0 = (int)type;
            if (_typeDictionaries[i0].TryGetValue(iId, out MapObjectData data))
            {
                return data;
            }
        }

        return null;
    }

    public Dictionary<ulong, MapObjectData> GetDataOfType(MapObjType eType)
    {
        int i0 = (int)eType;
        // Out-of-range type values return null. The returned dictionary is the pool's own, so
        // edits made to it bypass _idToType.
        if (i0 >= 0 && i0 < this._typeCount)
        {
            return _typeDictionaries[i0];
        }

        return null;
    }

    public IEnumerable<MapObjectData> GetAllData()
    {
        for (int i = 0; i < _typeCount; i++)
        {
            // Yields the data type by type, in type order. The pool must not change while this
            // enumeration runs, because Dictionary enumerators throw on modification.
            foreach (MapObjectData kObjectData in _typeDictionaries[i].Values)
            {
                yield return kObjectData;
            }
        }
    }

    public void Clear()
    {
        for (int i = 0; i < _typeCount; ++i)
        {
            // Each data object goes back to MCommonObjectPool before its dictionary is cleared.
            foreach (MapObjectData kData in _typeDictionaries[i].Values)
            {
                MCommonObjectPool<MapObjectData>.Release(kData);
            }

            _typeDictionaries[i].Clear();
        }

        _idToType.Clear();
        _tempIds.Clear();
    }

    public void Destroy()
    {
        // After Destroy the collections are null, so Init must run again before any other call.
        Clear();
        _typeDictionaries = null;
        _idToType = null;
        _tempIds = null;
    }

    [LuaExportWhiteList]
    public ulong AddObject(int iType, ulong iId, float fX, float fZ, string sPrefabName = null)
    {
        // An id that is already registered is returned unchanged, and its existing data stays as
        // it is, even when the type or position given here differ.
        if (_idToType.ContainsKey(iId))
        {
            return iId;
        }

        // An id of 0 asks for a generated one, which is what the caller gets back.
        if (iId == 0)
        {
            iId = this.GenerateId();
        }

        var type = (MapObjType)iType;

        MapObjectData kData = MCommonObjectPool<MapObjectData>.Get();
        kData.Reset();
        kData.type = type;
        kData.position.Set(fX, fZ);
        // The default picture name is looked up by type; a type without one (the Siege types) gets
        // no picture until SetPicName gives it one.
        kData.picName = sPrefabName ?? (MapObjMgr.Obf_wE.TryGetValue(type, out string sDefaultPic) ? sDefaultPic : null);
        _idToType.Add(iId, type);
        // iType must be 0 to 23, or the array index throws.
        _typeDictionaries[iType].Add(iId, kData);
        return iId;
    }

    [LuaExportWhiteList]
    public ulong AddFollowObject(int iType, ulong iId, Transform pTransform, string sPrefabName = null)
    {
        if (_idToType.ContainsKey(iId))
        {
            return iId;
        }

        if (iId == 0)
        {
            iId = this.GenerateId();
        }

        var type = (MapObjType)iType;

        MapObjectData kData = MCommonObjectPool<MapObjectData>.Get();
        kData.Reset();
        kData.type = type;
        // position stays at zero, because worldPosition reads the followed transform instead.
        kData.followTransform = pTransform;
        kData.picName = sPrefabName ?? (MapObjMgr.Obf_wE.TryGetValue(type, out string sDefaultPic) ? sDefaultPic : null);
        _idToType.Add(iId, type);
        _typeDictionaries[iType].Add(iId, kData);
        return iId;
    }

    [LuaExportWhiteList]
    public bool RemoveObject(ulong iId)
    {
        // The id leaves _idToType even when no data entry exists, and the data goes back to the
        // pool before its entry is removed.
        if (_idToType.TryGetValue(iId, out MapObjType type))
        {
            int i0 = (int)type;
            if (_typeDictionaries[i0].TryGetValue(iId, out MapObjectData data))
            {
                MCommonObjectPool<MapObjectData>.Release(data);
                _typeDictionaries[i0].Remove(iId);
            }

            _idToType.Remove(iId);
            return true;
        }

        return false;
    }

    [LuaExportWhiteList]
    public void RemoveObjectsByMask(ulong ulType)
    {
        // Ids are collected first, because RemoveObject edits dictionaries that cannot change
        // while they are being enumerated. Bits 0 to 23 are checked, one per type dictionary, so
        // mask 10 removes types 1 and 3.
        _tempIds.Clear();
        for (var iBitIndex = 0; iBitIndex < 24; iBitIndex++)
        {
            if (((ulType >> iBitIndex) & 1) == 1)
            {
                foreach (var kPair in _typeDictionaries[iBitIndex])
                {
                    _tempIds.Add(kPair.Key);
                }
            }
        }

        foreach (var key in _tempIds)
        {
            RemoveObject(key);
        }
    }


    [LuaExportWhiteList]
    public void SetPosition(ulong iId, float x, float y)
    {
        MapObjectData kData = GetData(iId);
        // position is a field, so Set changes the stored vector itself; an unknown id does
        // nothing.
        kData?.position.Set(x, y);
    }

    [LuaExportWhiteList]
    public void SetScale(ulong iId, float x, float y)
    {
        MapObjectData kData = GetData(iId);
        kData?.scale.Set(x, y);
    }

    [LuaExportWhiteList]
    public void SetRotation(ulong iId, float x, float y, float z, float w)
    {
        MapObjectData kData = GetData(iId);
        kData?.rotation.Set(x, y, z, w);
    }

    [LuaExportWhiteList]
    public void SetRotationByDirection(ulong iId, float x, float y)
    {
        MapObjectData kData = GetData(iId);
        if (kData != null)
        {
            // Direction (1, 0) gives 90 degrees and a z rotation of -90, and (0, 1) gives 0.
            var atanzx = Mathf.Atan2(x, y); // x = sin(r) 东; y = cos(r) 北
            var rotateangle = atanzx * Mathf.Rad2Deg;
            // Negating turns the clockwise angle from north into Unity's z rotation, where a
            // positive angle turns counterclockwise on screen.
            kData.rotation = UnityEngine.Quaternion.Euler(new Vector3(0f, 0f, rotateangle * -1));
        }
    }

    [LuaExportWhiteList]
    public void SetPrefabName(ulong iId, string sName)
    {
        MapObjectData kData = GetData(iId);
        if (kData != null)
        {
            kData.prefabName = sName;
        }
    }

    [LuaExportWhiteList]
    public void SetPicName(ulong iId, string sPicName)
    {
        MapObjectData kData = GetData(iId);
        if (kData != null)
        {
            kData.picName = sPicName;
        }
    }

    [LuaExportWhiteList]
    public void SetUIScale(ulong iId, float x, float y)
    {
        MapObjectData kData = GetData(iId);
        kData?.uiScale.Set(x, y);
    }

    [LuaExportWhiteList]
    public void SetVisible(ulong iId, bool bValue)
    {
        MapObjectData kData = GetData(iId);
        if (kData != null)
        {
            kData.visible = bValue;
        }
    }

    [LuaExportWhiteList]
    public void SetUVRect(ulong iId, float x, float y, float z, float w)
    {
        MapObjectData kData = GetData(iId);
        kData?.uvRect.Set(x, y, z, w);
    }

    [LuaExportWhiteList]
    public void SetColor(ulong iId, float r, float g, float b, float a)
    {
        MapObjectData kData = GetData(iId);
        if (kData != null)
        {
            // The channels are set one by one on the field, so the stored color changes in place.
            kData.color.r = r;
            kData.color.g = g;
            kData.color.b = b;
            kData.color.a = a;
        }
    }

    [LuaExportWhiteList]
    public void SetExtraFlag(ulong iId, bool bValue)
    {
        MapObjectData kData = GetData(iId);
        if (kData != null)
        {
            kData.extraFlag = bValue;
        }
    }

    [LuaExportWhiteList]
    public void SetExtraOffset(ulong iId, float x, float y)
    {
        MapObjectData kData = GetData(iId);
        kData?.extraOffset.Set(x, y);
    }
}
