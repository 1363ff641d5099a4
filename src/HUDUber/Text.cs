/*
 * Turns a string into per-glyph quads for the job system. RebuildSize and SetDrawData both call
 * LayoutGlyphs over the same text: the first only measures the width, the second also writes
 * rects, uvs and font indices into the node's DrawData slot. InitJobData must claim that slot
 * first; until it does, or when no slot is free (index -1), the setters still store their values
 * but nothing reaches the job. Setters that change the layout return false when the value is
 * unchanged, so callers can skip a redraw.
 */
using HUD.Font;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using UnityEngine;
using CharacterInfo = HUD.Font.CharacterInfo;
using FontStyle = HUD.Font.FontStyle;

namespace HUDUber
{
    /// <summary>
    /// One line of SDF text. Glyphs come from MeshUIFontHelper and go to the job as one sprite per
    /// glyph, each with the index of the font holding it; the draw data's atlas id carries the SDF
    /// style config.
    /// </summary>
    [System.Serializable]
    public class Text : Graphic
    {
        [Header("文本")]
        public string m_kText = "";
        [Header("字号")]
        public int m_iFontSize = 20;
        [Header("颜色")]
        public Color m_kColor = Color.white;
        [Header("字体样式")]
        public FontStyle m_eFontStyle = FontStyle.Normal;
        [Header("SDF配置名")]
        public string m_kSDFCfgName = "";
        [Header("字间距")]
        public int m_iCharDistance;

        public override void Copy(Graphic graphic)
        {
            base.Copy(graphic);

            // Only the Text fields are copied when the source is a Text; any other Graphic passes
            // on just its base fields.
            Text kText = graphic as Text;
            if (kText != null)
            {
                m_kText = kText.m_kText;
                m_iFontSize = kText.m_iFontSize;
                m_kColor = kText.m_kColor;
                m_eFontStyle = kText.m_eFontStyle;
                m_kSDFCfgName = kText.m_kSDFCfgName;
                m_iCharDistance = kText.m_iCharDistance;
            }
        }

        public override void OnRelease()
        {
            base.OnRelease();
            ReleaseDrawData();
        }

        /// <summary>
        /// The copy replaces this node's entry in the panel's node list, so kPanel.m_kNodeList must
        /// already have an entry at m_iNodeIdx.
        /// </summary>
        public override Graphic BuildNew(Panel kPanel)
        {
            Text kText = (Text)m_MeshUINodePoolInst.GetNode(GraphicType.Text);
            kText.Copy(this);
            for (int i = 0; i < m_kChilds.Count; i++)
            {
                Graphic kChild = m_kChilds[i].BuildNew(kPanel);
                kChild.m_kParent = kText;
                kText.m_kChilds.Add(kChild);
            }
            kPanel.m_kNodeList[m_iNodeIdx] = kText;
            return kText;
        }

        public override bool NeedDraw()
        {
            if (string.IsNullOrEmpty(m_kText))
                return false;
            return base.NeedDraw();
        }

        public override bool SetText(string text)
        {
            if (text == null)
                text = "";
            // Null is treated as empty before the compare, so a null on an empty text returns
            // false and does no layout.
            if (text == m_kText)
                return false;
            m_kText = text;
            // The width is measured first, then the glyphs are written with the same layout.
            RebuildSize();
            SetDrawData();
            return true;
        }

        public override bool SetFontSize(int iFontSize)
        {
            if (iFontSize == m_iFontSize)
                return false;
            m_iFontSize = iFontSize;
            RebuildSize();
            SetDrawData();
            return true;
        }

        public override void SetColor(Color color)
        {
            // The color is kept even without a draw-data slot, so InitJobData can pick it up
            // later.
            m_kColor = color;
            if (m_iDrawDataIdx == -1)
                return;
            m_MeshUIJobManagerInst.GetDrawData(m_iDrawDataIdx).m_kColor = color;
        }

        /// <summary>
        /// The rect takes the laid-out line: the pen advance wide and the font size high.
        /// </summary>
        public override void RebuildSize()
        {
            base.RebuildSize();
            // The measuring pass does not touch the draw data, so this works before InitJobData
            // and when no slot is free.
            m_kRect.size = new Vector2(LayoutGlyphs(false), m_iFontSize);
        }

        public override void InitJobData()
        {
            m_iDrawDataIdx = m_MeshUIJobManagerInst.GetFreeDrawData();
            if (m_iDrawDataIdx == -1)
                return;
            ref DrawData drawData = ref m_MeshUIJobManagerInst.GetDrawData(m_iDrawDataIdx);
            drawData.m_bIsChar = true;
            // The SDF config index is stored as a byte.
            drawData.m_iAtlas_SDFCfgId = (byte)m_MeshUIManagerInst.GetFontHelper().GetSDFCfgIndex(m_kSDFCfgName);
            drawData.m_kColor = m_kColor;
            // The sprite count stays zero until SetDrawData lays out the glyphs.
            drawData.m_iSpriteCount = 0;
        }

        public override void SetDrawData()
        {
            if (m_iDrawDataIdx == -1)
                return;
            LayoutGlyphs(true);
        }

        public override Vector2 UpdateNodePos()
        {
            base.UpdateNodePos();
            if (m_iDrawDataIdx >= 0)
            {
                m_MeshUIJobManagerInst.GetDrawData(m_iDrawDataIdx).m_kDrawAnchorPos = m_kDrawAnchorPos;
            }
            return m_kDrawAnchorPos;
        }

        /// <summary>
        /// Walks the glyphs left to right and returns the pen advance; with bWrite it also fills the
        /// draw data, one rect, uv and font index per glyph found. Glyphs no font holds are skipped.
        /// </summary>
        private float LayoutGlyphs(bool bWrite)
        {
            MeshUIFontHelper kFontHelper = m_MeshUIManagerInst.GetFontHelper();
            int iLen = m_kText.Length;
            if (bWrite)
            {
                ref DrawData drawData = ref m_MeshUIJobManagerInst.GetDrawData(m_iDrawDataIdx);
                // Only the rect list's capacity is checked. When it is too small, all three lists
                // are replaced here with capacity for the whole text; Clear below keeps the
                // capacity, so shorter texts reuse the memory.
                if (drawData.m_kRectArray.Capacity < iLen)
                {
                    drawData.m_kRectArray.Dispose();
                    drawData.m_kUvArray.Dispose();
                    drawData.m_kFontIdxArray.Dispose();
                    drawData.m_kRectArray = new UnsafeList<Vector4>(iLen, Allocator.Persistent);
                    drawData.m_kUvArray = new UnsafeList<Vector4>(iLen, Allocator.Persistent);
                    drawData.m_kFontIdxArray = new UnsafeList<byte>(iLen, Allocator.Persistent);
                }
                drawData.m_kRectArray.Clear();
                drawData.m_kUvArray.Clear();
                drawData.m_kFontIdxArray.Clear();
            }

            float fAdvance = 0;
            int iCount = 0;
            for (int i = 0; i < iLen; i++)
            {
                // The previous character of the text, or '\0' for the first, goes to the lookup
                // with the current one, even when no font had that previous glyph.
                char cPre = i > 0 ? m_kText[i - 1] : '\0';
                CharacterInfo kInfo;
                int iFontIdx = kFontHelper.GetCharacterInfo(m_kText[i], out kInfo, m_iFontSize, m_eFontStyle, cPre);
                // A negative font index means no font has the glyph. It adds neither advance nor
                // spacing.
                if (iFontIdx < 0)
                    continue;
                // Spacing goes only between found glyphs. Three glyphs with advance 10 and
                // m_iCharDistance 2 start at 0, 12 and 24, and the method returns 10+2+10+2+10 =
                // 34.
                if (iCount > 0)
                    fAdvance += m_iCharDistance;
                if (bWrite)
                {
                    ref DrawData drawData = ref m_MeshUIJobManagerInst.GetDrawData(m_iDrawDataIdx);
                    // Each rect is (minX, minY, maxX, maxY), moved right by the pen.
                    drawData.m_kRectArray.Add(new Vector4(fAdvance + kInfo.minX, kInfo.minY, fAdvance + kInfo.maxX, kInfo.maxY));
                    drawData.m_kUvArray.Add(new Vector4(kInfo.uvBottomLeft.x, kInfo.uvBottomLeft.y, kInfo.uvTopRight.x, kInfo.uvTopRight.y));
                    drawData.m_kFontIdxArray.Add((byte)iFontIdx);
                }
                fAdvance += kInfo.advance;
                iCount++;
            }

            if (bWrite)
            {
                ref DrawData drawData = ref m_MeshUIJobManagerInst.GetDrawData(m_iDrawDataIdx);
                // Only found glyphs are counted, stored as a short.
                drawData.m_iSpriteCount = (short)iCount;
                drawData.m_kDrawAnchorPos = m_kDrawAnchorPos;
            }
            return fAdvance;
        }
    }
}
