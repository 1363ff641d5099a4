/*
 * Plain data for HUD drawing: an invalid-index marker, an atlas and texture index pair, per-draw
 * data, and per-panel placement. DrawData holds UnsafeList values for UVs, rectangles and font
 * indices. Copying a DrawData copies only the list headers, so both copies point at the same
 * native buffers. Those buffers are not freed along with the struct.
 */
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using UnityEngine;

namespace HUDUber
{
    public static class Const
    {
        /// <summary>
        /// Set to -1 because valid indices start at 0.
        /// </summary>
        public const int InvalidIdx = -1;
    }

    public struct AtlasIdxGroup
    {
        public int atlasIdx;
        public int texIdx;
    }

    public struct DrawData
    {
        public int m_iSpriteOffset;
        /// <summary>
        /// Stored as a short, so one draw can count at most 32767 sprites.
        /// </summary>
        public short m_iSpriteCount;
        public bool m_bIsChar;
        /// <summary>
        /// Stored as a byte, so the id ranges from 0 to 255.
        /// </summary>
        public byte m_iAtlas_SDFCfgId;
        public Color m_kColor;
        public UnsafeList<Vector4> m_kUvArray;
        public UnsafeList<Vector4> m_kRectArray;
        public UnsafeList<byte> m_kFontIdxArray;
        public int m_iPanelDataId;
        public int m_iNodePriority;
        public Vector2 m_kDrawAnchorPos;
        public float m_bIsUsing;
    }

    public struct PanelData
    {
        public Vector3 m_kWorldPos;
        public Vector2 m_kScreenPos;
        public Vector3 m_kClipSpacePos;
        public Vector2 m_kScale;
        public int m_iPriority;
        public bool m_bInScreen;
        public int m_iMeshUIID;
    }
} // namespace HUDUber
