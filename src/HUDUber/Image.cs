/*
 * Turns a sprite into textured quads for a mesh-based UI node, with padding, tint and a 1-cell or
 * 3x3 sliced layout. WriteImageToDynamic places the sprite in a shared atlas and sets the UV rect
 * and atlas index. BuildVertScratch then computes the slice lines from the padded size. Output
 * goes one of two ways: SetDrawData writes per-cell rects and UVs into a job-manager DrawData
 * slot, or BuildMesh emits quads straight into a MeshBuffer. SetImage and SetRectWH rerun these
 * steps in that order, and _updateValidRenderData sets the flag that NeedDraw checks.
 */
using Unity.Collections.LowLevel.Unsafe;
using UnityEngine;
using Unity.Collections;
using System;
namespace HUDUber
{
    [System.Serializable]
    public class Image : Graphic
    {
        //base
        [Header("颜色")]
        public Color m_kColor        = Color.white;

        //image specific
        [Header("贴图")]
        public MeshUISprite MainSprite;

        /// <summary>
        /// When set and children exist, RebuildSize replaces this rect's size with the first
        /// child's unscaled size, then rebuilds the slice lines and draw data.
        /// </summary>
        [Header("使用首个子节点大小")]
        public bool m_bUseChildSize;

        //padding
        [Header("竖直Padding")]
        public int m_iVerticalPadding;

        [Header("水平Padding")]
        public int m_iHorizontalPadding;

        /// <summary>
        /// Leaves padding out of GetSize, and UpdateNodePos moves the draw anchor back by half the
        /// padding on each axis so the padded area grows evenly around the layout rect; a
        /// horizontal padding of 10 moves x by -5.
        /// </summary>
        [Header("排版忽视Padding")]
        public bool m_bIgnorePadding;

        [Header("接受点击事件")]
        public bool m_bClickable;
        /// <summary>
        /// Set from the atlas registration result; written into DrawData as a byte and into the z
        /// of every vertex UV.
        /// </summary>
        public int m_iAtlasIdx;
        public int m_iPlayAnimIdx;

        /// <summary>
        /// True only when both the padded render size and the sprite UV rect are positive on both
        /// axes; NeedDraw returns false otherwise.
        /// </summary>
        [HideInInspector]
        public bool m_bHasValidRenderData = false;
        /// <summary>
        /// Tint used by the vertex writers; BuildMesh recomputes it before building, so the cell
        /// and grid writers read the value from the latest BuildMesh.
        /// </summary>
        private Color ImageColor;

        /// <summary>
        /// Static, so every Image shares it; _setSpriteGrid overwrites all four entries on each
        /// call, and the contents only hold for that call.
        /// </summary>
        public static Vector2[] m_sTempScratch = new Vector2[4];
        /// <summary>
        /// Four slice lines in local, unscaled units: [0] padding start, [1] near border, [2] far
        /// border, [3] padded far edge; entries i and i+1 bound column i on x and row i on y.
        /// </summary>
        [HideInInspector]
        public Vector2[] m_kVertScratch = new Vector2[4];

        /// <summary>
        /// If the source is not an Image, only the base fields are copied. Otherwise the sprite is
        /// copied into this node's own MainSprite, created if null, and re-initialised before
        /// validity is recomputed.
        /// </summary>
        public override void Copy(Graphic graphic)
        {
            base.Copy(graphic);

            Image img = graphic as Image;
            if (img != null)
            {
                if(MainSprite == null)
                    MainSprite = new MeshUISprite();
                MainSprite.Copy(img.MainSprite);
                MainSprite.Init();
                m_bUseChildSize = img.m_bUseChildSize;
                m_iVerticalPadding = img.m_iVerticalPadding;
                m_iHorizontalPadding = img.m_iHorizontalPadding;
                m_bClickable = img.m_bClickable;
                m_bIgnorePadding = img.m_bIgnorePadding;
                m_kColor = img.m_kColor;
                _updateValidRenderData();
            }
        }
        /// <summary>
        /// Resets the atlas index, animation index and validity flag, then gives the draw data slot
        /// back.
        /// </summary>
        public override void OnRelease()
        {
            base.OnRelease();
            m_iAtlasIdx = 0;
            m_iPlayAnimIdx = 0;
            m_bHasValidRenderData = false;
            ReleaseDrawData();
        }
        public override void InitJobData()
        {

            // A result of -1 means no free slot; SetDrawData and SetColor then return early, and
            // UpdateNodePos skips the sync.
            m_iDrawDataIdx = m_MeshUIJobManagerInst.GetFreeDrawData();
            if(m_iDrawDataIdx == -1)
                return;
            ref DrawData drawData = ref m_MeshUIJobManagerInst.GetDrawData(m_iDrawDataIdx);
            drawData.m_bIsChar = false;
            // The cast keeps only the low byte of the atlas index.
            drawData.m_iAtlas_SDFCfgId = (byte)m_iAtlasIdx;
            drawData.m_kColor = m_kColor;
            drawData.m_iSpriteCount = 0;
            
        }
        public override void SetDrawData()
        {
            if(m_iDrawDataIdx == -1)
                return;
            ref DrawData drawData = ref m_MeshUIJobManagerInst.GetDrawData(m_iDrawDataIdx);
            // A Cell needs one rect; every grid type reserves nine, the most a 3x3 slicing can
            // yield.
            int iSpriteCount = (MainSprite.m_eType == MeshUISprite.Type.Cell) ? 1 : 9;
            // When the lists hold fewer entries than needed, both are disposed and reallocated
            // with that capacity; otherwise they are cleared and reused.
            if(drawData.m_kRectArray.Length < iSpriteCount)
            {
                drawData.m_kRectArray.Dispose();
                drawData.m_kUvArray.Dispose();
                drawData.m_kUvArray = new UnsafeList<Vector4>(iSpriteCount, Allocator.Persistent);
                drawData.m_kRectArray = new UnsafeList<Vector4>(iSpriteCount, Allocator.Persistent);
            }
            drawData.m_kRectArray.Clear();
            drawData.m_kUvArray.Clear();
            if (MainSprite.m_eType == MeshUISprite.Type.Cell)
            {
                Rect rUvRect = MainSprite.UvRect;
                Vector2 renderSize = GetRenderSize();
                // Rect and UV are packed as (xMin, yMin, xMax, yMax); the rect starts at the local
                // origin and spans the padded render size.
                drawData.m_kRectArray.Add(new Vector4(0, 0, renderSize.x, renderSize.y));
                drawData.m_kUvArray.Add(new Vector4(rUvRect.x, rUvRect.y, rUvRect.x + rUvRect.width, rUvRect.y + rUvRect.height));
            }
            else
            {
                iSpriteCount = 0;
                for (int x = 0; x < 3; x++)
                {
                    int col = x + 1;
                    for (int y = 0; y < 3; y++)
                    {
                        int row = y + 1;
                        if(m_kVertScratch[col].x > m_kVertScratch[x].x + Mathf.Epsilon && m_kVertScratch[row].y > m_kVertScratch[y].y + Mathf.Epsilon)
                        {
                            drawData.m_kRectArray.Add(new Vector4(m_kVertScratch[x].x, m_kVertScratch[y].y, m_kVertScratch[col].x, m_kVertScratch[row].y));
                            drawData.m_kUvArray.Add(new Vector4(MainSprite.m_kUVScratch[x].x, MainSprite.m_kUVScratch[y].y, MainSprite.m_kUVScratch[col].x, MainSprite.m_kUVScratch[row].y));
                            iSpriteCount++;
                        }
                    }
                }
            }
            // Holds the number of cells actually written, which is 9 or fewer for grids.
            drawData.m_iSpriteCount = (short)iSpriteCount;
            drawData.m_kDrawAnchorPos = m_kDrawAnchorPos;
        }
        /// <summary>
        /// Rejects nodes whose render data is invalid or whose UV rect is empty before deferring to
        /// the base checks.
        /// </summary>
        public override bool NeedDraw()
        {
            if (!m_bHasValidRenderData)
            {
                return false;
            }

            if(MainSprite.UvRect.height == 0 || MainSprite.UvRect.width == 0)
                return false;

            return base.NeedDraw();
        }
        /// <summary>
        /// Takes a node from the pool and copies this one into it, then builds the clone's children
        /// recursively.
        /// </summary>
        public override Graphic BuildNew(Panel kPanel)
        {
            Image img = (Image)m_MeshUINodePoolInst.GetNode(GraphicType.Image);
            img.Copy(this);
            // The copy brings the sprite over, then this registers it in the atlas and refreshes
            // the clone's UV rect; the slice lines are not copied, so they are built for its size.
            img.WriteImageToDynamic();
            img.BuildVertScratch();

            for (int i = 0; i < m_kChilds.Count; i++)
            {
                Graphic kChild = m_kChilds[i].BuildNew(kPanel);
                kChild.m_kParent = img;
                // A child that builds back into the clone itself is logged and not added, so the
                // clone never lists itself as a child.
                if (kChild == img)
                {
                    Debug.LogError("Child == Self");
                    continue;
                }
                img.m_kChilds.Add(kChild);
            }

            // The clone goes in at the source's node index, so index lookups on the panel find the
            // clone.
            kPanel.m_kNodeList[m_iNodeIdx] = img;
            if (m_bClickable)
                kPanel.m_kClickableList.Add(img);
            
            return img;
        }

        /// <summary>
        /// Layout size: a 100x40 rect with horizontal padding 10 and vertical padding 6 gives
        /// 110x46, or 100x40 when padding is ignored.
        /// </summary>
        public override Vector2 GetSize()
        {
            if (m_bIgnorePadding)
            {
                return m_kRect.size;
            }
            
            return m_kRect.size + new Vector2(m_iHorizontalPadding, m_iVerticalPadding);
        }

        /// <summary>
        /// Always includes padding, whatever m_bIgnorePadding says; quads, slicing, border clamping
        /// and the validity check all use it.
        /// </summary>
        public Vector2 GetRenderSize()
        {
            return new Vector2(m_kRect.width + m_iHorizontalPadding, m_kRect.height + m_iVerticalPadding);
        }

        /// <summary>
        /// Children are rebuilt first, so the first child's size is current before it is copied
        /// below.
        /// </summary>
        public override void RebuildSize()
        {
            for (int i = 0; i < m_kChilds.Count; ++i)
            {
                Graphic kChild = m_kChilds[i];
                if (kChild.m_bActive)
                {
                    if(kChild == this)
                    {
                        Debug.LogError("kChild == This Image");
                        continue;
                    }
                    kChild.RebuildSize();
                }
            }

            if (m_bUseChildSize && m_kChilds.Count > 0)
            {
                m_kRect.size = m_kChilds[0].GetUnscaledSize();
                BuildVertScratch();
                SetDrawData();
                _updateValidRenderData();
            }
        }

        /// <summary>
        /// With no sprite it logs and returns, leaving UvRect as it was. An empty name falls back
        /// to the sprite asset's name. A texIdx of -1 means the atlas rejected the texture, and
        /// UvRect is only replaced when a rect comes back.
        /// </summary>
        public void WriteImageToDynamic()
        {
            if (MainSprite.m_kSprite == null)
            {
                Debug.LogError(string.Format("Node:{0} Image With Empty Texture!", m_iNodeIdx));
                return;
            }

            if (string.IsNullOrEmpty(MainSprite.m_sSpriteName))
            {
                MainSprite.m_sSpriteName = MainSprite.m_kSprite.name;
            }

            AtlasIdxGroup atlasIdxGroup = m_MeshUIManagerInst.SetImage(MainSprite.m_kSprite.texture, MainSprite.m_sSpriteName);
            if(atlasIdxGroup.texIdx == -1)
            {
                Debug.LogError("DynamicAtlasManager SetImamge Faild " + MainSprite.m_sSpriteName);
                return;
            }  
            m_iAtlasIdx = atlasIdxGroup.atlasIdx;

            Rect? rect = m_MeshUIManagerInst.GetTextureRect(atlasIdxGroup);
            if (rect != null)
                MainSprite.UvRect = (Rect)rect;
        }
        /// <summary>
        /// Emits one quad at the scaled anchor plus the panel offset, in order top-left, top-right,
        /// bottom-right, bottom-left. UV z carries the atlas index. With anchor (10,20), scale 2,
        /// zero panel offset and render size 50x30, the quad spans (20,40) to (120,100).
        /// </summary>
        public void _setSpriteCell(MeshBuffer meshBuffer)
        {
            Rect uvRect = MainSprite.UvRect;

            // 锚点位置*缩放大小+横向滚动位置
            var imageAnchorPos = m_kDrawAnchorPos * m_kScale + m_kPanelPos;
            //含有填充的图片尺寸
            var imageSize = GetRenderSize()* m_kScale;
            Vector2 topLeft = imageAnchorPos + new Vector2(0, imageSize.y);
            Vector2 bottomLeft = imageAnchorPos;
            Vector2 bottomRight = imageAnchorPos + new Vector2(imageSize.x, 0f);
            Vector2 topRight = imageAnchorPos + new Vector2(imageSize.x, imageSize.y);
            meshBuffer.AddVertex(topLeft, new Vector4(uvRect.x, uvRect.y + uvRect.height, m_iAtlasIdx, -1), ImageColor);
            meshBuffer.AddVertex(topRight, new Vector4(uvRect.x + uvRect.width, uvRect.y + uvRect.height, m_iAtlasIdx, -1), ImageColor);
            meshBuffer.AddVertex(bottomRight, new Vector4(uvRect.x + uvRect.width, uvRect.y, m_iAtlasIdx, -1), ImageColor);
            meshBuffer.AddVertex(bottomLeft, new Vector4(uvRect.x, uvRect.y, m_iAtlasIdx, -1), ImageColor);
        }
        /// <summary>
        /// Alpha is multiplied by transparency, so 0.8 at transparency 0.5 gives 0.4. The image's
        /// own quads go in before those of its active children.
        /// </summary>
        public override void BuildMesh(MeshBuffer meshBuffer)
        {
            ImageColor = m_kColor;
            ImageColor.a *= m_fTransparency;
            BuildImage(meshBuffer);
            foreach(Graphic kChild in m_kChilds)
            {
                if (kChild.m_bActive)
                {
                    kChild.BuildMesh(meshBuffer);
                }
            }
        }

        /// <summary>
        /// After the base update, the padding shift applies when padding is ignored, and the anchor
        /// is copied into the draw data slot if one exists.
        /// </summary>
        public override Vector2 UpdateNodePos()
        {
            base.UpdateNodePos();
            if (m_bIgnorePadding)
            {
                m_kDrawAnchorPos.x -= m_iHorizontalPadding * 0.5f;
                m_kDrawAnchorPos.y -= m_iVerticalPadding * 0.5f;
            }
            
            if (m_iDrawDataIdx >= 0)
            {
                m_MeshUIJobManagerInst.GetDrawData(m_iDrawDataIdx).m_kDrawAnchorPos = m_kDrawAnchorPos;
            }
            return m_kDrawAnchorPos;
        }

        public void BuildImage(MeshBuffer meshBuffer)
        {
            // Hidden content or an empty UV rect emits nothing; an unlisted sprite type is logged
            // as an error.
            if (!m_bShowContent)
                return;
            if (MainSprite.UvRect.width == 0 || MainSprite.UvRect.height == 0)
                return;
            switch(MainSprite.m_eType)
            {
                case MeshUISprite.Type.Cell:
                    _setSpriteCell(meshBuffer);
                    return ;
                case MeshUISprite.Type.Grid9:
                case MeshUISprite.Type.Grid3Vertical:
                case MeshUISprite.Type.Grid3Horizontal:
                    _setSpriteGrid(meshBuffer);
                    return ;
            }
            MSingleton<MDebug>.singleton.AddErrorLogF("unknown MeshUISprite type:{0}", MainSprite.m_eType);
        }

        /// <summary>
        /// Maps the local slice lines to buffer space (anchor plus line times scale) in the shared
        /// scratch. It then applies the same empty-cell test as SetDrawData and writes each cell's
        /// vertices bottom-left, top-left, top-right, bottom-right.
        /// </summary>
        private void _setSpriteGrid(MeshBuffer meshBuffer)
        {
            // 锚点位置*缩放大小+滚动位置
            var anchor = m_kDrawAnchorPos * m_kScale + m_kPanelPos;

            for (int i = 0; i < m_sTempScratch.Length; i++)
            {
                m_sTempScratch[i] = anchor + m_kVertScratch[i] * m_kScale;
            }

            // 切片图片的UI四边形
            Vector4 v = default(Vector4);
            Vector4 u = default(Vector4);

            // 切图图片绘制
            for (int x = 0; x < 3; ++x)
            {
                int xAdd1 = x + 1;
                for (int y = 0; y < 3; ++y)
                {
                    int yAdd1 = y + 1;

                    // 位置尺寸不正确跳过( 4 vs ( 0 & 1 & 2 & 3 ) )
                    if(m_sTempScratch[xAdd1].x <= m_sTempScratch[x].x + Mathf.Epsilon || m_sTempScratch[yAdd1].y <= m_sTempScratch[y].y + Mathf.Epsilon)
                        continue;

                    v.Set(m_sTempScratch[x].x, m_sTempScratch[y].y, m_sTempScratch[xAdd1].x, m_sTempScratch[yAdd1].y);
                    u.Set(MainSprite.m_kUVScratch[x].x, MainSprite.m_kUVScratch[y].y, MainSprite.m_kUVScratch[xAdd1].x, MainSprite.m_kUVScratch[yAdd1].y);

                    meshBuffer.AddVertex(new Vector2(v.x, v.y), new Vector4(u.x, u.y, m_iAtlasIdx, -1), ImageColor);
                    meshBuffer.AddVertex(new Vector2(v.x, v.w), new Vector4(u.x, u.w, m_iAtlasIdx, -1), ImageColor);
                    meshBuffer.AddVertex(new Vector2(v.z, v.w), new Vector4(u.z, u.w, m_iAtlasIdx, -1), ImageColor);
                    meshBuffer.AddVertex(new Vector2(v.z, v.y), new Vector4(u.z, u.y, m_iAtlasIdx, -1), ImageColor);
                }
            }
        }
        /// <summary>
        /// When two opposite borders meet or exceed the render size on that axis, both are scaled
        /// so they sum to it exactly: borders 30 and 50 on width 40 become 15 and 25.
        /// </summary>
        private Vector4 GetAdjustedBorders(Vector4 border)
        {
            Vector2 distSize = GetRenderSize();
            float widthBorderAll = border.x + border.z;
            if(widthBorderAll >= distSize.x)
            {
                float borderScaleX = distSize.x / widthBorderAll;
                border.x *= borderScaleX;
                border.z *= borderScaleX;
            }
            widthBorderAll = border.y + border.w;
            if (widthBorderAll >= distSize.y)
            {
                float borderScaleY = distSize.y / widthBorderAll;
                border.y *= borderScaleY;
                border.w *= borderScaleY;
            }
            return border;
        }
        /// <summary>
        /// Cell sprites return at once and keep their previous lines. With width 100, zero padding
        /// and borders 10 and 20, the x lines are 0, 10, 80, 100.
        /// </summary>
        public void BuildVertScratch()
        {
            if(MainSprite.m_eType != MeshUISprite.Type.Grid3Vertical && MainSprite.m_eType != MeshUISprite.Type.Grid3Horizontal && MainSprite.m_eType != MeshUISprite.Type.Grid9)
                return;

            Vector2 distSize = GetRenderSize();
            Vector4 border = GetAdjustedBorders(MainSprite.m_kBorder);
            Vector4 pixelPadding = MainSprite.m_kPadding;

            m_kVertScratch[0].Set(pixelPadding.x, pixelPadding.y);
            m_kVertScratch[3].Set(distSize.x - pixelPadding.z, distSize.y - pixelPadding.w);

            m_kVertScratch[1].Set(border.x, border.y);
            m_kVertScratch[2].Set(distSize.x - border.z, distSize.y - border.w);
        }

        /// <summary>
        /// The order matters: atlas registration sets UvRect and the atlas index, and SetDrawData
        /// reads the slice lines, so BuildVertScratch must run first and validity is recomputed
        /// last.
        /// </summary>
        public override void SetImage(Sprite kSprite, string sSpriteName)
        {
            MainSprite.m_kSprite = kSprite;
            MainSprite.m_sSpriteName = sSpriteName;
            WriteImageToDynamic();
            MainSprite.Init();
            BuildVertScratch();
            SetDrawData();
            _updateValidRenderData();

        }

        /// <summary>
        /// Slices, draw data and validity are rebuilt only when the base reports a real size
        /// change.
        /// </summary>
        public override bool SetRectWH(int iWidth, int iHeight)
        {
            bool isChanged = base.SetRectWH(iWidth, iHeight);
            if(isChanged)
            {
                BuildVertScratch();
                SetDrawData();
                _updateValidRenderData();
            }
            return isChanged;
        }
        /// <summary>
        /// The color is always stored for the mesh path, which picks it up at the next BuildMesh;
        /// the draw data slot is updated only if one was allocated.
        /// </summary>
        public override void SetColor(Color kColor){
            m_kColor = kColor;
            if(m_iDrawDataIdx == -1)
                return;
            m_MeshUIJobManagerInst.GetDrawData(m_iDrawDataIdx).m_kColor = kColor;
        }
        /// <summary>
        /// Needs both a positive padded size and a non-empty UV rect.
        /// </summary>
        private void _updateValidRenderData()
        {
            Vector2 renderSize = GetRenderSize();
            m_bHasValidRenderData = renderSize.x > 0 && renderSize.y > 0 &&
                                    MainSprite.UvRect.width > 0 && MainSprite.UvRect.height > 0;
        }

    }
}
