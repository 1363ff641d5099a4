/*
 * Projects a player and a pool of map objects from world space onto a 2D map, and drives a mesh
 * renderer that draws map textures, object icons and name labels on each refresh. The MiniMap and
 * BigMap view types take separate paths. Lua-exported setters fill the shared MapViewConfig with
 * camera pose, texture and RawImage sizes, zoom, follow mode and filters. Obf_th then builds the
 * renderer, and Obf_Th or Obf_hH runs Obf_xh to cache world-to-map axes before Obf_bH draws. Every
 * position goes through one chain: Obf_yh turns world x/z into a 0-1 map point, Obf_Yh scales it
 * about the center, and ProjectToMap reuses the cached axes for each object. Label nodes are kept
 * per object id across refreshes and released once an object is no longer drawn with a label.
 */
using System;
using System.Collections.Generic;
using HappyEngine.Base;

using Vector3 = UnityEngine.Vector3;
using Vector2 = UnityEngine.Vector2;
using UnityEngine;
using System.Text;

[LuaWhiteListAttribute]
public partial class MapView
{
    /// <summary>
    /// Created in Obf_th; Obf_bH, GetOrCreateTextNode and ReleaseTextNode check it for null before
    /// use.
    /// </summary>
    private Obf_jA m_Renderer;
    private MapObjectPool m_ObjPool;
    /// <summary>
    /// Handed to the renderer in Obf_th through SetConfig; every Lua setter below writes into this
    /// same object, so its changes reach the renderer's later draws.
    /// </summary>
    private MapViewConfig m_Config = new();
    /// <summary>
    /// The meaning of an entry depends on m_FilterMode: in Blacklist mode a listed type is hidden,
    /// in any other mode only listed types are shown.
    /// </summary>
    private readonly HashSet<MapObjType> m_FilterTypes = new(); // 过滤单位类型
    private readonly HashSet<UInt64> m_FilterIds = new(); // 过滤单位
    /// <summary>
    /// One label node per object id, allocated from the renderer's text mesh and reused across
    /// refreshes until ReleaseTextNode returns it.
    /// </summary>
    private readonly Dictionary<UInt64, MDoublyList<MTextData>.ListNode> m_TextNodes = new(); // 文本节点
    /// <summary>
    /// Cleared at the start of each Obf_bH and filled by UpdateObjText; any id in m_TextNodes that
    /// is missing from this set after drawing is released.
    /// </summary>
    private readonly HashSet<UInt64> m_UpdatedTexts = new(); // 更新过位置的文本
    /// <summary>
    /// Holds ids while m_TextNodes is enumerated, because ReleaseTextNode removes entries and a
    /// dictionary cannot change during a foreach.
    /// </summary>
    private readonly List<UInt64> m_TempKeys = new(); // 缓存某些逻辑，减少GC
    private string m_Name = "";
    private MapFilterMode m_FilterMode;
    /// <summary>
    /// Read from the "MapTxt" text config in Obf_th; UpdateObjText uses only its absolute values.
    /// </summary>
    private Vector2 m_TextUIOffset = Vector2.zero;
    private float m_TextSize = 1f;
    private readonly StringBuilder m_CoordBuilder = new(10);
    private bool m_Enabled = false;
    private TMPro.TextMeshProUGUI m_TxtX;
    private TMPro.TextMeshProUGUI m_TxtZ;
    private TMPro.TMP_InputField m_InputX;
    private TMPro.TMP_InputField m_InputZ;
    private Transform m_PlayerDir;
    private Transform m_MapContainer;
    /// <summary>
    /// Origin and per-world-unit axes of the map, set by Obf_xh; ProjectToMap matches Obf_zh only
    /// after Obf_xh has run against the current config.
    /// </summary>
    private Vector2 m_MapOrigin = Vector2.zero;
    private Vector2 m_MapAxisX = Vector2.one;
    private Vector2 m_MapAxisZ = Vector2.one;
    /// <summary>
    /// Written by Obf_Xh and read by GetMiniMapUVRect, so the minimap UV window follows the same
    /// offset that moves the container.
    /// </summary>
    private Vector2 m_MapOffset = Vector2.zero;

    public MapObjectPool Obf_a => m_ObjPool;
    public bool Obf_A => m_Enabled;
    public MapViewConfig Obf_b => m_Config;
    public Obf_jA Obf_B => m_Renderer;

    public MapView(string kName)
    {
        m_Name = kName;
    }

    /// <summary>
    /// Must run before Obf_bH, which returns early while m_Renderer is null; SetConfig comes before
    /// the mesh init calls so the meshes are built against this view's config.
    /// </summary>
    public void Obf_th()
    {
        m_Renderer = new Obf_jA(m_Name);
        m_Renderer.SetConfig(m_Config);
        m_Renderer.InitAreaMesh();
        m_Renderer.InitBgMesh();
        m_Renderer.InitTxtMesh();
        m_Renderer.InitSpriteMesh();

        MTextConfigData t_TextCfg = MSingleton<MapObjMgr>.singleton.Obf_b.GetConfigData("MapTxt") as MTextConfigData;
        m_TextUIOffset = new Vector2(t_TextCfg.TextUIOffset.x, t_TextCfg.TextUIOffset.y);
        m_TextSize = t_TextCfg.Size;
    }

    /// <summary>
    /// 注意必须要在RenderTexture完成后才能初始化视角
    /// </summary>
    public void Obf_Th()
    {
        // Obf_xh runs first so that the player offset and cached axes used by Obf_bH come from the
        // current camera config.
        Obf_xh();
        Obf_bH();
    }

    public void Obf_uh()
    {
    }

    /// <summary>
    /// 加入过滤单位类型
    /// </summary>
    public void Obf_Uh(int kType)
    {
        var t_objType = (MapObjType)kType;
        // Adds the type without checking the mode, so it hides the type in Blacklist mode and
        // shows it in the other mode; Obf_OH is the mode-aware version.
        m_FilterTypes.Add(t_objType);
    }

    /// <summary>
    /// 不再过滤单位类型
    /// </summary>
    public void Obf_vh(int kType)
    {
        var t_objType = (MapObjType)kType;
        m_FilterTypes.Remove(t_objType);
    }

    /// <summary>
    /// 判断一个坐标是否在视角范围内(世界坐标)
    /// </summary>
    public bool Obf_Vh(Vector2 kPos)
    {
        // OffsetX/OffsetY act as the view center, and a point is inside when it lies within half
        // the view on both axes; e.g. MapWidth 200 and ZoomSpeed 2 give a half width of 50, so x
        // from OffsetX-50 to OffsetX+50 passes.
        float t_halfViewWidth = m_Config.MapWidth / 2f / m_Config.ZoomSpeed;
        float t_halfViewHeight = m_Config.MapHeight / 2f / m_Config.ZoomSpeed;
        float t_minX = m_Config.OffsetX;
        float t_minY = m_Config.OffsetY;
        return (Mathf.Abs(kPos.x - t_minX) <= t_halfViewWidth) && (Mathf.Abs(kPos.y - t_minY) <= t_halfViewHeight);
    }

    /// <summary>
    /// 世界转地图屏幕坐标
    /// </summary>
    public Vector2 Obf_wh(Vector2 kPos)
    {
        // Example: offset (10,10), ZoomSpeed 2, map 200x100; the point (20,15) becomes (10,5),
        // then (20,10), then (120,60) after the half-size shift.
        Vector2 t_result = kPos - new Vector2(m_Config.OffsetX, m_Config.OffsetY);
        t_result *= m_Config.ZoomSpeed;
        t_result.x += m_Config.MapWidth / 2f;
        t_result.y += m_Config.MapHeight / 2f;
        return t_result;
    }

    private bool IsObjVisible(MapObjType kType, UInt64 kId)
    {
        // Blacklist hides an object if either its type or its id is listed; any other mode shows
        // it if either is listed, so an id entry can show one object whose type is not listed.
        if (m_FilterMode == MapFilterMode.Blacklist)
        {
            return (!m_FilterTypes.Contains(kType)) && (!m_FilterIds.Contains(kId));
        }
        else
        {
            return (m_FilterTypes.Contains(kType)) || (m_FilterIds.Contains(kId));
        }
    }

    // 更新小地图（一次）
    public void Obf_xh()
    {
        // The player from MapObjMgr takes priority over the focused world player; with neither,
        // the previous m_MapOffset and container position stay in place.
        Transform t_player = MSingleton<MapObjMgr>.singleton.Obf_B ?? SingletonMonoBehaviour<LC_WorldManager>.Instance.GetPlayerInFocus();
        if (t_player != null)
        {
            Obf_Xh(t_player.position.x, t_player.position.y, t_player.position.z);
        }

        // Obf_zh is affine (shift, rotate, divide, shift, scale), so sampling it at (0,0), (1,0)
        // and (0,1) gives the origin and one-unit axis steps, and ProjectToMap can rebuild Obf_zh
        // for any point without the rotation.
        Vector2 t_mapDf = Obf_zh(1, 0);
        Vector2 t_mapDz = Obf_zh(0, 1);
        m_MapOrigin = Obf_zh(0, 0);
        m_MapAxisX = t_mapDf - m_MapOrigin;
        m_MapAxisZ = t_mapDz - m_MapOrigin;
    }

    // 更新小地图（持续）
    public void Obf_Xh(float kX, float kY, float kZ)
    {
        // Size of the zoomed pathfind texture; e.g. 1024x512 at ZoomSpeed 2 gives 2048x1024.
        Vector2 t_finalSize = new Vector2(m_Config.PathfindWidth, m_Config.PathfindHeight) * m_Config.ZoomSpeed;
        Vector2 t_pos = Obf_yh(new Vector2(kX, kZ));
        // Example: the player at map point (0.75,0.5) with a size of 2048x1024 gives an offset of
        // (512,0) from the map center.
        Vector2 t_offset = Obf_Yh(t_pos, t_finalSize);
        Vector2 t_visualOffset = new Vector2(m_Config.FollowOffsetX, m_Config.FollowOffsetY);
        // FollowPlayerX keeps only the x offset and FollowPlayerZ keeps only the y offset, so the
        // map scrolls along one axis; any other type follows both.
        Vector2 t_relativeScreenOffset = m_Config.FollowType switch
        {
            MapFollowType.FollowPlayerX => new Vector2(t_offset.x, 0),
            MapFollowType.FollowPlayerZ => new Vector2(0, t_offset.y),
            _ => t_offset
        };
        m_MapOffset = t_relativeScreenOffset + t_visualOffset;

        if (m_Config.ViewType == MapViewType.MiniMap)
        {
            // 1. RawImage贴图本体是整图贴图，地图相机是地图尺寸加视角镜头大小，后续通过Scale控制展示大小
            // 2. 玩家高亮点直接p.loacl放到地图中心，每个区域都在地图上标识出来了，就随着移动
            if (m_MapContainer != null)
            {
                // The container moves opposite to the player's offset, which keeps the player's
                // point at the container's parent center.
                m_MapContainer.transform.localPosition = -m_MapOffset;
            }

            // 3.小地图摄像机朝向
            if (m_PlayerDir != null)
            {
                Transform t_player = MSingleton<MapObjMgr>.singleton.Obf_B ?? SingletonMonoBehaviour<LC_WorldManager>.Instance.GetPlayerInFocus();
                // Expresses the player's forward in the map camera's frame; Atan2(x, y) measures
                // the heading from the map's up axis, and the negated angle becomes the arrow's z
                // rotation.
                Vector3 t_forward = Quaternion.Inverse(m_Config.WorldRotation) * t_player.rotation * Vector3.forward;
                float t_angle = Mathf.Atan2(t_forward.x, t_forward.y) * Mathf.Rad2Deg;
                // The arrow moves along the axis the map does not follow, so the player stays in
                // the right spot while the map scrolls only one way; the follow offset is
                // subtracted to match the container shift.
                m_PlayerDir.localPosition = m_Config.FollowType switch
                {
                    MapFollowType.FollowPlayerX => new Vector2(0, t_offset.y),
                    MapFollowType.FollowPlayerZ => new Vector2(t_offset.x, 0),
                    _ => Vector2.zero
                } - t_visualOffset;
                m_PlayerDir.localEulerAngles = new Vector3(0, 0, -t_angle);
            }
        }
        else if (m_Config.ViewType == MapViewType.BigMap)
        {
            // 1. 全图是贴图和相机代销一致，并且玩家放全图中心，根据计算的比例，移动地图中心点显示
            Vector2 t_bigMapSize = new Vector2(m_Config.IconScale, m_Config.TextScale);
            // The big map uses the IconScale/TextScale size set by Obf_mH, then scales the offset
            // by the UV scale; the container is moved by +offset, not the minimap's -offset.
            Vector2 t_bigMapOffset = Obf_Yh(t_pos, t_bigMapSize);
            float t_xFactor = m_Config.UvScaleX * 1;
            float t_yFactor = m_Config.UvScaleY * 1;

            t_bigMapOffset *= new Vector2(t_xFactor, t_yFactor);

            if (m_MapContainer != null)
            {
                m_MapContainer.transform.localPosition = t_bigMapOffset;
            }

            // 3. 小地图摄像机朝向
            if (m_PlayerDir != null)
            {
                Transform t_player = MSingleton<MapObjMgr>.singleton.Obf_B ?? SingletonMonoBehaviour<LC_WorldManager>.Instance.GetPlayerInFocus();
                Vector3 t_forward = Quaternion.Inverse(m_Config.WorldRotation) * t_player.rotation * Vector3.forward;
                float t_angle = Mathf.Atan2(t_forward.x, t_forward.y) * Mathf.Rad2Deg;
                m_PlayerDir.localEulerAngles = new Vector3(0, 0, -t_angle);
            }
        }
    }

    /// <summary>
    /// The input's y carries world z. The y of t_newPos stays 0, so only the horizontal plane is
    /// rotated into the map camera's frame.
    /// </summary>
    public Vector2 Obf_yh(Vector2 kPos)
    {
        // 世界坐标转换为地图上0-1的坐标点
        float t_size = m_Config.PathfindScaleX * 2;
        // Example: PathfindScaleX 50 and PathfindScaleY 1 give t_size 100; a point 25 units along
        // the camera's local x maps to 25/100+0.5 = 0.75.
        float t_finalSize = t_size * m_Config.PathfindScaleY;

        // 计算出非旋转地图的坐标
        Vector3 t_newPos = new Vector3();
        t_newPos.x = kPos.x - m_Config.WorldOrigin.x;
        t_newPos.z = kPos.y - m_Config.WorldOrigin.z;
        Vector3 t_boxPos = Quaternion.Inverse(m_Config.WorldRotation) * t_newPos;
        // X is divided by the width scaled by PathfindScaleY and Y by the unscaled size, so the two axes of
        // the 0-1 result can have different extents; adding 0.5 puts the camera position at the
        // center.
        float t_x = t_boxPos.x / t_finalSize + 0.5f;
        float t_y = t_boxPos.y / t_size + 0.5f;

        return new Vector2(t_x, t_y);
    }

    // 世界屏幕(显示)位置 = 世界单位相对当前地图中心点的世界坐标(经过计算后是固定移动地图的中心点，才能做到移动地图此处倍数不变)*贴图本身展示大小（1024 512）+名点（地图中心点）
    public Vector2 Obf_Yh(Vector2 kPos, Vector2 kSize)
    {
        // 将0-1坐标转换为以中心为原点的坐标，再乘地图贴图宽高
        return new Vector2((kPos.x - 0.5f) * kSize.x, (kPos.y - 0.5f) * kSize.y);
    }

    /// <summary>
    /// 世界坐标转地图贴图坐标
    /// </summary>
    public Vector2 Obf_zh(float kX, float kZ)
    {
        // Example: map point (0.75,0.5) with a pathfind size of 1024x512 gives (256,0) relative to
        // the texture center.
        Vector2 t_mapPos = Obf_yh(new Vector2(kX, kZ));
        return Obf_Yh(t_mapPos, new Vector2(m_Config.PathfindWidth, m_Config.PathfindHeight));
    }

    /// <summary>
    /// Each caller passes a zero kOrigin and m_MapOrigin as kBase, so this gives the world point's
    /// position in the same units as Obf_zh.
    /// </summary>
    private Vector2 ProjectToMap(Vector2 kOrigin, Vector2 kBase, Vector2 kPos)
    {
        float t_x = (kPos.x - kOrigin.x);
        float t_y = (kPos.y - kOrigin.y);
        return kBase + m_MapAxisX * t_x + m_MapAxisZ * t_y;
    }

    // 地图RawImage贴图校正值
    private Vector4 GetMiniMapUVRect()
    {
        // 将像素值转换为归一化值[0, 1]
        float t_xScale = 1f / (m_Config.PathfindWidth * m_Config.ZoomSpeed);
        float t_yScale = 1f / (m_Config.PathfindHeight * m_Config.ZoomSpeed);
        // Turns the pixel offset into a UV center; e.g. width 1024 and ZoomSpeed 2 give a scale of
        // 1/2048, so an offset of 512 puts centerX at 0.75.
        float t_centerX = m_MapOffset.x * t_xScale + 0.5f;
        float t_centerY = m_MapOffset.y * t_yScale + 0.5f;

        // 减去一个偏移值，确保最终的UV值是相对于窗口左下角
        float t_offsetWidth = m_Config.MapWidth * t_xScale * 0.5f;
        float t_offsetHeight = m_Config.MapHeight * t_yScale * 0.5f;
        // The result is (uMin, vMin, uMax, vMax); e.g. MapWidth 256 at that scale gives a half
        // width of 0.0625, so u runs from 0.6875 to 0.8125.
        return new Vector4(t_centerX - t_offsetWidth, t_centerY - t_offsetHeight, t_centerX + t_offsetWidth, t_centerY + t_offsetHeight);
    }

    // 全图RawImage贴图校正值
    private Vector4 GetBigMapUVRect()
    {
        // 计算全图校正时的 UV
        var t_xScale = 1f / (m_Config.IconScale * m_Config.UvScaleX);
        var t_yScale = 1f / (m_Config.TextScale * m_Config.UvScaleY);
        // The UV center moves opposite to OffsetX/OffsetY, scaled by the big-map width or height
        // times the UV scale.
        float t_centerX = 0.5f - m_Config.OffsetX * t_xScale;
        float t_centerY = 0.5f - m_Config.OffsetY * t_yScale;
        float t_offsetWidth = m_Config.MapWidth * t_xScale * 0.5f;
        float t_offsetHeight = m_Config.MapHeight * t_yScale * 0.5f;
        return new Vector4(t_centerX - t_offsetWidth, t_centerY - t_offsetHeight, t_centerX + t_offsetWidth, t_centerY + t_offsetHeight);
    }

    // 刷新小地图（持续）
    public void Obf_bH()
    {
        // Nothing is cleared or drawn while disabled, so the last built mesh stays as it was.
        if (!m_Enabled || m_Renderer == null)
        {
            return;
        }

        // Order matters: labels touched this frame are collected from an empty set, the mesh is
        // reset before the area, background and object draws, expired labels are freed, and
        // UpdateMeshImpl publishes the result last.
        m_UpdatedTexts.Clear();

        // 清空绘制
        m_Renderer.InitMeshImpl();

        // 绘制地图写法
        DrawTexture(m_Config.BgImage, m_Renderer.DrawToArea);

        // 绘制点写法
        DrawTexture(m_Config.PathfindImage, m_Renderer.DrawToBG);

        // 绘制单位
        DrawObjects();

        // 释放要过期的文本节点
        ReleaseExpiredTexts();

        // 绘制结束
        m_Renderer.UpdateMeshImpl();
    }

    /// <summary>
    /// A null or empty path draws nothing, so leaving the second argument of Obf_HH at its default
    /// skips the area texture.
    /// </summary>
    private void DrawTexture(string kPath, Action<String, Vector4> kDraw)
    {
        if (string.IsNullOrEmpty(kPath))
        {
            return;
        }

        // View types other than MiniMap and BigMap draw the whole texture with the full 0-1 rect.
        Vector4 t_rect = new Vector4(0, 0, 1, 1);
        if (m_Config.ViewType == MapViewType.MiniMap)
        {
            t_rect = GetMiniMapUVRect();
        }
        else if (m_Config.ViewType == MapViewType.BigMap)
        {
            t_rect = GetBigMapUVRect();
        }

        // 设置地图翻转类型
        m_Renderer.SetFlip(m_Config.FlipType);

        // kDraw is the renderer draw method passed in by Obf_bH: DrawToArea for BgImage and
        // DrawToBG for PathfindImage.
        kDraw(kPath, t_rect);
    }

    /// <summary>
    /// Draws each visible, unfiltered object that has a screen rect, and adds a label only in
    /// BigMap view when the text mesh exists and the object has a prefabName; any other object has
    /// its label node released.
    /// </summary>
    private void DrawObjects()
    {
        // Built once per refresh; in minimap view it stays default, because TryGetObjScreenRect
        // reads it only in the BigMap branch.
        BigMapFactors t_factors = default;
        if (m_Config.ViewType == MapViewType.BigMap)
        {
            t_factors = new BigMapFactors(m_Config);
        }

        // Only type values 0 to 23 are queried; a null result means the pool has no entries of
        // that type.
        for (int i = 0; i < 24; i++)
        {
            var t_objType = (MapObjType)i;
            var t_infos = Obf_a.GetDataOfType(t_objType);
            if (t_infos == null)
            {
                continue;
            }

            foreach (KeyValuePair<UInt64, MapObjectData> t_pair in t_infos)
            {
                MapObjectData t_objInfo = t_pair.Value;
                // TryGetObjScreenRect runs last, so filtered or hidden objects skip its player
                // lookup and math.
                if (!t_objInfo.visible || !IsObjVisible(t_objType, t_pair.Key) || !TryGetObjScreenRect(t_objInfo, in t_factors, out Vector2 t_sScreenPos, out Vector2 t_sSSize))
                {
                    continue;
                }

                // 绘制单位图标
                if (!string.IsNullOrEmpty(t_objInfo.picName))
                {
                    // The icon is drawn only when a sprite name is set; without one, a BigMap
                    // label can still be drawn.
                    m_Renderer.DrawToSprite(t_objInfo.picName, t_sScreenPos, t_sSSize, t_objInfo.rotation, t_objInfo.uvRect, t_objInfo.color);
                }

                // 文本属性
                if (m_Config.ViewType == MapViewType.BigMap && m_Renderer.TxtHudMesh != null && !string.IsNullOrEmpty(t_objInfo.prefabName))
                {
                    UpdateObjText(t_pair.Key, t_objInfo, in t_factors);
                }
                else
                {
                    // A hidden, filtered or label-less object is not released here, but
                    // ReleaseExpiredTexts frees its node because it never reached m_UpdatedTexts.
                    ReleaseTextNode(t_pair.Key);
                }
            }
        }
    }

    /// <summary>
    /// Returns false only in minimap view with no player; any other view type returns true with a
    /// zero position and the raw uiScale size.
    /// </summary>
    private bool TryGetObjScreenRect(MapObjectData kInfo, in BigMapFactors kFactors, out Vector2 kScreenPos, out Vector2 kSize)
    {
        kScreenPos = Vector2.zero;
        kSize = kInfo.uiScale;

        if (m_Config.ViewType == MapViewType.MiniMap)
        {
            Transform t_player = MSingleton<MapObjMgr>.singleton.Obf_B ?? SingletonMonoBehaviour<LC_WorldManager>.Instance.GetPlayerInFocus();
            if (t_player == null)
            {
                return false;
            }

            // Both points go through the cached axes, so the object's offset from the player is
            // measured in map units before zoom.
            Vector2 t_sPlayerPos = ProjectToMap(Vector2.zero, m_MapOrigin, new Vector2(t_player.position.x, t_player.position.z));
            Vector2 t_sScreenPos = ProjectToMap(Vector2.zero, m_MapOrigin, kInfo.worldPosition);

            // 减去对象和玩家的坐标差
            switch (m_Config.FollowType)
            {
                // Zeroing one player coordinate matches the follow mode in Obf_Xh: the axis the
                // map does not follow is measured from the origin instead of from the player.
                case MapFollowType.FollowPlayerX:
                    t_sPlayerPos.y = 0;
                    break;
                case MapFollowType.FollowPlayerZ:
                    t_sPlayerPos.x = 0;
                    break;
            }

            t_sPlayerPos += new Vector2(m_Config.FollowOffsetX, m_Config.FollowOffsetY);
            t_sPlayerPos *= m_Config.ZoomSpeed;
            t_sScreenPos *= m_Config.ZoomSpeed;

            // 越屏裁剪

            if (kInfo.extraFlag)
            {
                float t_max = m_Config.MapWidth / 2f;
                // A zero extraOffset gives a margin of 15; e.g. MapWidth 200 gives a limit of
                // 100-15 = 85.
                t_max -= (kInfo.extraOffset == Vector2.zero ? 15f : kInfo.extraOffset.x); // 裁剪范围需要减半点大小，不然会显示不全

                Vector2 t_dir = t_sScreenPos - t_sPlayerPos;

                // Objects with extraFlag are clamped to the edge radius; e.g. an offset of length
                // 120 is shortened to length 85 in the same direction.
                kScreenPos = t_dir.magnitude <= t_max ? t_dir : t_dir.normalized * t_max;
            }
            else
            {
                kScreenPos = t_sScreenPos - t_sPlayerPos;
            }

            // Scales from the RawImage size to the pathfind texture size; e.g. 1024/256 = 4 per
            // axis.
            float t_xFactor = 1f * m_Config.PathfindWidth / m_Config.MapWidth;
            float t_yFactor = 1f * m_Config.PathfindHeight / m_Config.MapHeight;
            kSize = kInfo.uiScale * new Vector2(t_xFactor, t_yFactor);
            kScreenPos = kScreenPos * new Vector2(t_xFactor, t_yFactor);
        }
        else if (m_Config.ViewType == MapViewType.BigMap)
        {
            // In BigMap view the position is the projected point scaled by the UV scale, shifted
            // by the view offset converted to texture units, then converted to RawImage units.
            kSize = kInfo.uiScale * new Vector2(kFactors.ViewScaleX, kFactors.ViewScaleY) * kFactors.InitScale;
            kScreenPos = ProjectToMap(Vector2.zero, m_MapOrigin, kInfo.worldPosition) * kFactors.InitScale;
            kScreenPos = kScreenPos + new Vector2(m_Config.OffsetX, m_Config.OffsetY) * new Vector2(kFactors.MapPosScaleX, kFactors.MapPosScaleY);
            kScreenPos = kScreenPos * new Vector2(kFactors.ImageScaleX, kFactors.ImageScaleY);
        }

        return true;
    }

    /// <summary>
    /// Places an object's label under its projected point, or above it when the text mesh reports a
    /// vertical overflow, then runs the same scale and offset chain as the BigMap icon.
    /// </summary>
    private void UpdateObjText(UInt64 kId, MapObjectData kInfo, in BigMapFactors kFactors)
    {
        Vector2 t_pitchScreenPos = ProjectToMap(Vector2.zero, m_MapOrigin, kInfo.worldPosition);
        Vector2 t_textUIOffset = m_TextUIOffset;
        // Only the magnitude of the configured offset is used, so both components always push the
        // label away from the point.
        t_textUIOffset.Set(Mathf.Abs(t_textUIOffset.x), Mathf.Abs(t_textUIOffset.y));
        // This first position serves only the clamp queries below; the final position is rebuilt
        // afterwards.
        Vector2 t_finalPos = t_pitchScreenPos - (new Vector2(0, m_TextSize) + t_textUIOffset);
        Vector2 t_iSize = kInfo.uiScale * new Vector2(kFactors.ViewScaleX, kFactors.ViewScaleY) * kFactors.InitScale;
        var t_node = GetOrCreateTextNode(kId);
        if (t_node == null)
        {
            return;
        }

        t_node.data.Scale = 1f;
        t_node.data.Context = kInfo.prefabName;
        // The text data is refreshed with the new content before the clamp queries, which measure
        // the label against t_finalPos.
        m_Renderer.TxtHudMesh.RefreshTextData(t_node.data);
        float t_offsetWidth = m_Renderer.TxtHudMesh.GetHorizontalClampOffset(t_node.data, t_finalPos);

        float t_yOffset = m_Renderer.TxtHudMesh.GetVerticalClampOffset(t_node.data, t_finalPos);
        // A positive vertical clamp flips the label to above the point, using a 20-unit gap
        // divided by the icon size.
        if (t_yOffset > 0)
        {
            // 有描述则根据描述的高度调整，因为pos是左下角为原点
            t_finalPos = t_pitchScreenPos + (t_textUIOffset + new Vector2(0, 20) / t_iSize) / kFactors.ImageScaleY;
        }
        else
        {
            t_finalPos = t_pitchScreenPos - (new Vector2(0, m_TextSize) + t_textUIOffset) / kFactors.ImageScaleY;
        }

        // The horizontal clamp is divided by ImageScaleX because the later multiply by ImageScaleX
        // would scale it again.
        t_finalPos += new Vector2(t_offsetWidth / kFactors.ImageScaleX, 0);
        t_finalPos *= kFactors.InitScale;
        t_finalPos += new Vector2(m_Config.OffsetX, m_Config.OffsetY) * new Vector2(kFactors.MapPosScaleX, kFactors.MapPosScaleY);
        t_finalPos *= new Vector2(kFactors.ImageScaleX, kFactors.ImageScaleY);
        t_node.data.Visible = kInfo.visible;
        t_node.data.Position = t_finalPos;

        // Marks the node as used this refresh so ReleaseExpiredTexts keeps it.
        m_UpdatedTexts.Add(kId);
    }

    private void ReleaseExpiredTexts()
    {
        m_TempKeys.Clear();
        // Collects ids first, because ReleaseTextNode removes them from m_TextNodes.
        foreach (UInt64 t_key in m_TextNodes.Keys)
        {
            if (m_UpdatedTexts.Contains(t_key) == false)
            {
                m_TempKeys.Add(t_key);
            }
        }

        for (int i = 0; i < m_TempKeys.Count; ++i)
        {
            ReleaseTextNode(m_TempKeys[i]);
        }

        m_TempKeys.Clear();
    }

    /// <summary>
    /// Returns null when there is no renderer or text mesh; otherwise it reuses the node stored for
    /// the id, or allocates one and stores it.
    /// </summary>
    private MDoublyList<MTextData>.ListNode GetOrCreateTextNode(UInt64 kId)
    {
        if (m_Renderer == null || m_Renderer.TxtHudMesh == null)
        {
            return null;
        }

        if (m_TextNodes.TryGetValue(kId, out var t_node))
        {
            return t_node;
        }

        t_node = m_Renderer.TxtHudMesh.AllocText();
        m_TextNodes.Add(kId, t_node);
        return t_node;
    }

    private void ReleaseTextNode(UInt64 kId)
    {
        if (!m_TextNodes.TryGetValue(kId, out MDoublyList<MTextData>.ListNode t_node))
        {
            return;
        }

        if (m_Renderer != null && m_Renderer.TxtHudMesh != null)
        {
            // With a live text mesh the node goes back through the mesh that allocated it.
            m_Renderer.TxtHudMesh.ReleaseText(ref t_node);
        }
        else
        {
            // 文本网格已不存在时，直接归还到对象池
            MSingleton<MDebug>.singleton.AddErrorLogF("MapView release text node without txt mesh, id={0}", kId);
            // Without a text mesh the data and node are returned to their object pools separately.
            if (t_node.data != null)
            {
                MActionObjectPool<MTextData>.Release(t_node.data);
            }

            MActionObjectPool<MDoublyList<MTextData>.ListNode>.Release(t_node);
        }

        // Both maps drop the id, so a later refresh allocates a fresh node.
        m_TextNodes.Remove(kId);
        m_UpdatedTexts.Remove(kId);
    }

    /// <summary>
    /// Labels are released before UninitImpl, since ReleaseTextNode returns nodes through the text
    /// mesh while it still exists.
    /// </summary>
    public void Obf_fH()
    {
        m_TempKeys.Clear();
        foreach (UInt64 t_key in m_TextNodes.Keys)
        {
            m_TempKeys.Add(t_key);
        }

        for (int i = 0; i < m_TempKeys.Count; ++i)
        {
            ReleaseTextNode(m_TempKeys[i]);
        }

        m_TempKeys.Clear();
        m_UpdatedTexts.Clear();
        m_Renderer?.UninitImpl();
        // Once m_Config is null, any setter or refresh that reads it cannot be used on this view
        // again.
        m_Config = null;
        m_FilterTypes?.Clear();
        m_FilterIds?.Clear();
        m_TextNodes?.Clear();
        m_TxtX = null;
        m_TxtZ = null;
        m_InputX = null;
        m_InputZ = null;
        m_PlayerDir = null;
        m_MapContainer = null;
    }

    /////////////////////////////////////////////////////////////////////-----以下为导出函数----/////////////////////////////////////////////////////////////////////

    // 释放小地图（一次）
    [LuaExportWhiteListAttribute]
    public void Obf_FH()
    {
        Obf_fH();
    }

    // 设置小地图对象池（一次）
    [LuaExportWhiteListAttribute]
    public void Obf_gH(MapObjectPool kObjPool)
    {
        // Must be set before an enabled Obf_bH, since DrawObjects reads objects through Obf_a,
        // which returns this pool.
        m_ObjPool = kObjPool;
    }

    // 设置小地图是否刷新（持续）
    [LuaExportWhiteListAttribute]
    public void Obf_GH(bool kState)
    {
        // Gates only Obf_bH; Obf_xh and Obf_Xh still move the container and arrow while disabled.
        m_Enabled = kState;
    }

    ////////////设置小地图(一次)通用设置////////////

    // 刷新小地图（一次）
    [LuaExportWhiteListAttribute]
    public void Obf_hH()
    {
        // Same order as Obf_Th: axes and offset first, then the draw.
        Obf_xh();
        Obf_bH();
    }

    // 设置地图背景图/地图mask(一次)
    [LuaExportWhiteListAttribute]
    public void Obf_HH(string kPath, string mPath = "")
    {
        // The first argument is drawn to the background mesh and the second to the area mesh; see
        // Obf_bH.
        m_Config.PathfindImage = kPath;
        m_Config.BgImage = mPath;
    }

    // 设置小地图镜头大小(一次)，限制在最小和最大倍数之间
    [LuaExportWhiteListAttribute]
    public void Obf_iH(float kSize)
    {
        // Example: with MinScale 0.5 and MaxScale 3, a request of 5 gives 3 and 0.2 gives 0.5.
        m_Config.ZoomSpeed = Mathf.Clamp(kSize, m_Config.MinScale, m_Config.MaxScale);
    }

    // 设置显示单位的过滤模式(一次)
    [LuaExportWhiteListAttribute]
    public void Obf_IH(int kType)
    {
        var t_filterType = (MapFilterMode)kType;
        // Switching modes does not rewrite m_FilterTypes or m_FilterIds, so existing entries
        // change meaning from hidden to shown or back.
        m_FilterMode = t_filterType;
    }

    // 清空显示地图对象类型列表(一次)
    [LuaExportWhiteListAttribute]
    public void Obf_jH()
    {
        m_FilterTypes.Clear();
    }

    // 添加显示单位(1)(一次)
    [LuaExportWhiteListAttribute]
    public void Obf_JH(UInt64 kId)
    {
        // Whether the id is shown or hidden follows m_FilterMode, as in IsObjVisible.
        m_FilterIds.Add(kId);
    }

    // 删除显示单位(1)(一次)
    [LuaExportWhiteListAttribute]
    public void Obf_kH(UInt64 kId)
    {
        m_FilterIds.Remove(kId);
    }

    // 清空单位类型id白/黑名单列表(一次)
    [LuaExportWhiteListAttribute]
    public void Obf_KH()
    {
        m_FilterIds.Clear();
    }

    // 设置玩家朝向节点和地图容器节点(一次)
    [LuaExportWhiteListAttribute]
    public void Obf_lH(Transform mapDir, Transform mapContainer)
    {
        // Both may be null; Obf_Xh then skips the container move or the arrow update.
        m_PlayerDir = mapDir;
        m_MapContainer = mapContainer;
    }

    ////////////RawImage地图校正(一次)////////////

    // RawImage地图贴图大小(含对象池对象的显示)
    [LuaExportWhiteListAttribute]
    public void Obf_LH(float kWidth, float kHeight)
    {
        // Used as a divisor in the minimap scale, the UV rects and BigMapFactors, so both values
        // should be nonzero.
        m_Config.MapWidth = kWidth;
        m_Config.MapHeight = kHeight;
    }

    // 全图地图贴图大小
    [LuaExportWhiteListAttribute]
    public void Obf_mH(float kWidth, float kHeight)
    {
        // IconScale and TextScale hold the big-map texture width and height here, and are read
        // that way by Obf_Xh, GetBigMapUVRect and BigMapFactors.
        m_Config.IconScale = kWidth;
        m_Config.TextScale = kHeight;
    }

    // 地图原点坐标(基于地图贴图的屏幕坐标)
    [LuaExportWhiteListAttribute]
    public void Obf_MH(float kX, float kY)
    {
        // Used as the view center by Obf_Vh and Obf_wh, and as the pan offset by the BigMap UV
        // rect and positions.
        m_Config.OffsetX = kX;
        m_Config.OffsetY = kY;
    }

    // 全图地图rawimage贴图倍率
    [LuaExportWhiteListAttribute]
    public void Obf_nH(float kX, float kY)
    {
        m_Config.UvScaleX = kX;
        m_Config.UvScaleY = kY;
    }

    // 地图跟随模式
    [LuaExportWhiteListAttribute]
    public void Obf_NH(int kType, float kX, float kY)
    {
        // The offsets are added to the player offset in Obf_Xh and to the player position in
        // TryGetObjScreenRect.
        m_Config.FollowType = (MapFollowType)kType;
        m_Config.FollowOffsetX = kX;
        m_Config.FollowOffsetY = kY;
    }

    // 设置小地图相机参数(一次)
    [LuaExportWhiteListAttribute]
    public void Obf_oH(UnityEngine.Vector3 kPos, Quaternion kRotation, Matrix4x4 kProjTM, int kSceneWidth, int kSceneHeight, float kSceneMinX, float kSceneMinZ, int kFlip)
    {
        // 根据宽高比确定贴图尺寸
        if (kSceneWidth == 2 * kSceneHeight)
        {
            // Only exact 2:1 or 1:2 ratios keep a non-square size; e.g. 2000x1000 gives 1024x512,
            // 1000x2000 gives 512x1024, and 1500x1000 gives 1024x1024.
            kSceneWidth = 1024;
            kSceneHeight = 512;
        }
        else if (2 * kSceneWidth == kSceneHeight)
        {
            kSceneWidth = 512;
            kSceneHeight = 1024;
        }
        else
        {
            kSceneWidth = 1024;
            kSceneHeight = 1024;
        }

        // Each flip adds a half turn about one axis to the camera rotation, so Obf_yh mirrors the
        // map along the matching direction.
        var t_flipType = (MapFlipType)kFlip;
        switch (t_flipType)
        {
            case MapFlipType.FlipX:
                kRotation *= Quaternion.AngleAxis(180, Vector3.up);
                break;
            case MapFlipType.FlipY:
                kRotation *= Quaternion.AngleAxis(180, Vector3.right);
                break;
            case MapFlipType.FlipXY:
                kRotation *= Quaternion.AngleAxis(180, Vector3.forward);
                break;
            case MapFlipType.None:
                break;
        }

        // This camera pose sets the origin and the inverse rotation in Obf_yh, and the view matrix
        // in Obf_RH.
        m_Config.WorldOrigin = kPos;
        m_Config.WorldRotation = kRotation;
        // The scene minimums are stored as PathfindScaleX/Y, which Obf_yh reads as its world-size
        // factors.
        m_Config.PathfindScaleX = kSceneMinX;
        m_Config.PathfindScaleY = kSceneMinZ;
        m_Config.PathfindWidth = kSceneWidth;
        m_Config.PathfindHeight = kSceneHeight;
        m_Config.WorldToMapMatrix = kProjTM;
        // Half the chosen size; e.g. 1024x512 gives (512,256), which Obf_sH returns.
        m_Config.TextureSize = new Vector2Int(kSceneWidth / 2, kSceneHeight / 2);
        m_Config.FlipType = t_flipType;
    }

    // 是否显示某种类型单位
    [LuaExportWhiteListAttribute]
    public void Obf_OH(int kType, bool kState)
    {
        // Turns a show or hide request into the right set change for the current mode: in
        // Blacklist mode showing removes the type, in any other mode showing adds it.
        var t_objType = (MapObjType)kType;
        if (m_FilterMode == MapFilterMode.Blacklist)
        {
            if (kState == false)
            {
                m_FilterTypes.Add(t_objType);
            }
            else
            {
                m_FilterTypes.Remove(t_objType);
            }
        }
        else
        {
            if (kState)
            {
                m_FilterTypes.Add(t_objType);
            }
            else
            {
                m_FilterTypes.Remove(t_objType);
            }
        }
    }

    // 2进制的显示和不显示(0:不显示 1:显示)
    [LuaExportWhiteListAttribute]
    public void Obf_pH(UInt64 kMask, bool kState)
    {
        // Example: mask 0b101 with kState true in Blacklist mode leaves type 1 in the set, hiding
        // it, and shows types 0 and 2; in the other mode types 0 and 2 are added and type 1 is
        // not.
        m_FilterTypes.Clear();
        for (int i = 0; i < 24; i++)
        {
            if ((kMask & (1UL << i)) != 0)
            {
                Obf_OH(i, kState);
            }
            else
            {
                Obf_OH(i, !kState);
            }
        }
    }

    // 设置RawImage地图坐标文本控件(一次)
    [LuaExportWhiteListAttribute]
    public void Obf_PH(object kTxtX, object kTxtZ)
    {
        // A control of any other type leaves the field null, and Obf_QH then skips it.
        m_TxtX = kTxtX as TMPro.TextMeshProUGUI;
        m_TxtZ = kTxtZ as TMPro.TextMeshProUGUI;
    }

    // 设置RawImage地图坐标输入框(一次)
    [LuaExportWhiteListAttribute]
    public void Obf_qH(object kInputX, object kInputZ)
    {
        m_InputX = kInputX as TMPro.TMP_InputField;
        m_InputZ = kInputZ as TMPro.TMP_InputField;
    }

    // 刷新RawImage地图坐标
    [LuaExportWhiteListAttribute]
    public void Obf_QH(int kX, int kZ)
    {
        // 小地图模式与全图模式
        string x = kX.ToString();
        string z = kZ.ToString();
        // Minimap view writes "x,z" into the single X text; every other view writes each
        // coordinate to its own text and input field.
        if (m_Config.ViewType == MapViewType.MiniMap)
        {
            if (m_TxtX != null)
            {
                m_CoordBuilder.Clear();
                m_CoordBuilder.Append(x);
                m_CoordBuilder.Append(",");
                m_CoordBuilder.Append(z);
                m_TxtX.text = m_CoordBuilder.ToString();
            }
        }
        else
        {
            if (m_TxtX != null)
            {
                m_TxtX.text = x;
            }

            if (m_TxtZ != null)
            {
                m_TxtZ.text = z;
            }

            if (m_InputX != null)
            {
                m_InputX.text = x;
            }

            if (m_InputZ != null)
            {
                m_InputZ.text = z;
            }
        }
    }

    // 设置小地图模式(一次)
    [LuaExportWhiteListAttribute]
    public void Obf_rH(int kType)
    {
        var t_mapType = (MapViewType)kType;
        m_Config.ViewType = t_mapType;
    }

    // 对小地图位置点进行透视投影
    [LuaExportWhiteListAttribute]
    public UnityEngine.Vector3 Obf_RH(float kX, float kY, float kW, float kDepth)
    {
        // 小地图的w最大值为1000，最小值为0.3
        float t_z = (kW - 0.3f) / (1000f - 0.3f) * 1000.3f - 0.3f;
        // kW is mapped linearly so that 0.3 gives -0.3 and 1000 gives 1000; x and y go from pixels
        // to -1..1 and are multiplied by the depth; e.g. kX equal to PathfindWidth gives kDepth.
        float t_x = (kX / m_Config.PathfindWidth * 2 - 1) * kDepth;
        float t_y = (kY / m_Config.PathfindHeight * 2 - 1) * kDepth;
        Vector4 t_point = new Vector4(t_x, t_y, t_z, kDepth);
        // The view matrix is the inverse of the camera's translation and rotation at unit scale.
        Matrix4x4 t_view = Matrix4x4.TRS(m_Config.WorldOrigin, m_Config.WorldRotation, Vector3.one).inverse;

        // When the platform does not use reversed depth, the third row of the view matrix is
        // negated before unprojecting.
        if (SystemInfo.usesReversedZBuffer == false)
        {
            t_view.m20 = -t_view.m20;
            t_view.m21 = -t_view.m21;
            t_view.m22 = -t_view.m22;
            t_view.m23 = -t_view.m23;
        }

        // Undoes projection, then view, on the homogeneous point; the returned Vector3 drops w and
        // is not divided by it.
        Vector4 t_result = t_view.inverse * m_Config.WorldToMapMatrix.inverse * t_point;
        return t_result;
    }

    // 获取小地图贴图中心点
    [LuaExportWhiteListAttribute]
    public Vector2Int Obf_sH()
    {
        // Returns the half-size stored by Obf_oH, not a value taken from the render texture.
        return m_Config.TextureSize;
    }

    //将坐标转成小地图renderTexture   SS屏幕坐标,SW世界坐标
    [LuaExportWhiteListAttribute]
    public void Obf_SH(float kSwX, float kSwY, out float kSsX, out float kSsY)
    {
        // kSwY is passed as the world z coordinate.
        Vector2 t_mapPos = Obf_zh(kSwX, kSwY);
        kSsX = t_mapPos.x;
        kSsY = t_mapPos.y;
    }

    // 将世界坐标转成地图0-1坐标
    [LuaExportWhiteListAttribute]
    public void Obf_tH(float kSwX, float kSwY, out float kSsX, out float kSsY)
    {
        // As with Obf_SH, the second input is world z.
        Vector2 t_mapPos = Obf_yh(new Vector2(kSwX, kSwY));
        kSsX = t_mapPos.x;
        kSsY = t_mapPos.y;
    }

    // 根据地图的0-1坐标转成指定宽高下的实际坐标
    [LuaExportWhiteListAttribute]
    public void Obf_TH(float kSsX, float kSsY, float kWidth, float kHeight, out float kSsX1, out float kSsY1)
    {
        // Example: (0.75,0.25) with a size of 200x100 gives (50,-25) from the center.
        Vector2 t_mapPos = Obf_Yh(new Vector2(kSsX, kSsY), new Vector2(kWidth, kHeight));
        kSsX1 = t_mapPos.x;
        kSsY1 = t_mapPos.y;
    }

    // 获取小地图世界坐标比例
    [LuaExportWhiteListAttribute]
    public float Obf_uH()
    {
        // Average length of the two cached axes, i.e. map units per world unit, valid after
        // Obf_xh.
        return (m_MapAxisX.magnitude + m_MapAxisZ.magnitude) * 0.5f;
    }

    /// <summary>
    /// Ratios between the pathfind texture, the RawImage size set by Obf_LH and the big-map size
    /// set by Obf_mH, built once per BigMap refresh.
    /// </summary>
    private readonly struct BigMapFactors
    {
        public readonly float ViewScaleX; //  地图贴图宽度 比 RawImage宽度
        public readonly float ViewScaleY; //  地图贴图高度 比 RawImage高度
        public readonly float MapPosScaleX; //  地图贴图宽度 比 全图宽度，地图屏幕位置变化
        public readonly float MapPosScaleY; //  地图贴图高度 比 全图高度，地图屏幕位置变化
        public readonly float ImageScaleX; //  全图宽度 比 RawImage宽度
        public readonly float ImageScaleY; //  全图高度 比 RawImage高度
        public readonly Vector2 InitScale; //  全图贴图倍率

        public BigMapFactors(MapViewConfig kCfg)
        {
            // Example: pathfind 1024, RawImage 512 and big map 2048 give ViewScaleX 2,
            // MapPosScaleX 0.5 and ImageScaleX 4.
            ViewScaleX = kCfg.PathfindWidth / kCfg.MapWidth;
            ViewScaleY = kCfg.PathfindHeight / kCfg.MapHeight;
            MapPosScaleX = kCfg.PathfindWidth / kCfg.IconScale;
            MapPosScaleY = kCfg.PathfindHeight / kCfg.TextScale;
            ImageScaleX = kCfg.IconScale / kCfg.MapWidth;
            ImageScaleY = kCfg.TextScale / kCfg.MapHeight;
            InitScale = new Vector2(kCfg.UvScaleX, kCfg.UvScaleY);
        }
    }
}
