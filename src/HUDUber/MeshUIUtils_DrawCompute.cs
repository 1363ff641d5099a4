/*
 * Burst-compiled jobs project HUD panels to the screen and then build the quad geometry for every
 * sprite they draw. PanelCalcParallel runs once per indexed panel: it projects m_kWorldPos through
 * the camera view-projection, stores the clip and screen positions and flags panels outside the
 * clip bounds. MeshUIDrawParallel reads m_kScreenPos and m_kScale from each DrawData's PanelData,
 * so the panel job must finish before it runs, and it writes four vertices, UVs and colors per
 * sprite into shared raw buffers. PanelDataComparer orders panel indices by priority and then by
 * clip-space depth. Every buffer is an untyped pointer reached through an index array, so the
 * caller must keep each one allocated and large enough while the jobs run.
 */
using HappyEngine.Runtime.NewRuntimeSystem;
using System.Collections.Generic;
using HUDUber;
using Unity.Burst;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

namespace HUDUber
{
    [BurstCompile]
    public struct MeshUIDrawParallel : IJobParallelFor
    {
        /// <summary>
        /// Raw pointers to the Vector3 vertex, Vector4 UV and Color buffers, with four entries per
        /// sprite; NativeDisableUnsafePtrRestriction lets Burst accept them, and no safety system
        /// checks bounds or parallel writes.
        /// </summary>
        [NativeDisableUnsafePtrRestriction]
        public unsafe void* m_pVertexArray;
        [NativeDisableUnsafePtrRestriction]
        public unsafe void* m_pUvArray;
        [NativeDisableUnsafePtrRestriction]
        public unsafe void* m_pColorArray;
        [NativeDisableUnsafePtrRestriction]
        public unsafe void* m_pPanelDataArray;
        [NativeDisableUnsafePtrRestriction]
        public unsafe void* m_pDrawDataArray;
        /// <summary>
        /// Maps each parallel loop index to a DrawData slot, so the job can cover any subset or
        /// ordering of draws.
        /// </summary>
        [NativeDisableUnsafePtrRestriction]
        public unsafe void* m_pDrawDataIdxArray;
        public unsafe void Execute(int index)
        {
            // Uses two levels of indirection: the loop index selects an entry in the index array,
            // and that entry selects the DrawData.
            int idx = UnsafeUtility.ArrayElementAsRef<int>(m_pDrawDataIdxArray, index);
            ref DrawData drawData = ref UnsafeUtility.ArrayElementAsRef<DrawData>(m_pDrawDataArray, idx);
            
            int iSpriteOffset = drawData.m_iSpriteOffset;
            int spriteCount = drawData.m_iSpriteCount;
            Color drawColor = drawData.m_kColor;
            bool isChar = drawData.m_bIsChar;
            int commonFontIdx = drawData.m_iAtlas_SDFCfgId;
            
            ref PanelData panelData = ref UnsafeUtility.ArrayElementAsRef<PanelData>(m_pPanelDataArray, drawData.m_iPanelDataId);
            Vector2 scale = panelData.m_kScale;
            // With a screen position of (100,50), an anchor of (10,-4) and a scale of (2,2),
            // drawPos becomes (120,42).
            Vector2 drawPos = panelData.m_kScreenPos + drawData.m_kDrawAnchorPos * scale;
            
            for (int i = 0 ;i < spriteCount; ++i)
            {
                Vector4 uv = drawData.m_kUvArray[i];
                Vector4 rect = drawData.m_kRectArray[i];

                // Character sprites take a font index per glyph, while other sprites share
                // m_iAtlas_SDFCfgId for every quad.
                int fontIdx = isChar ? drawData.m_kFontIdxArray[i] : commonFontIdx;
                
                // Characters put m_iAtlas_SDFCfgId in the atlas slot and other sprites put -1;
                // both values are packed into the UV z and w channels below.
                int atlasIdx = isChar ? drawData.m_iAtlas_SDFCfgId : -1;
     
                // rect holds the minimum corner in x,y and the maximum corner in z,w; with rect
                // (0,0,8,12), scale 2 and drawPos (120,42), the quad spans x 120..136 and y
                // 42..66.
                float xStart = rect.x * scale.x + drawPos.x;
                float yStart = rect.y * scale.y + drawPos.y;
                float xEnd = rect.z * scale.x + drawPos.x;
                float yEnd = rect.w * scale.y + drawPos.y;
                
                // Each sprite owns four consecutive slots; for example, iSpriteOffset 5 and i 2
                // give slots 28 to 31, so draws must not share sprite ranges while they are
                // written in parallel.
                int offset = (iSpriteOffset + i) * 4;
                ref Color lowLeftColor = ref UnsafeUtility.ArrayElementAsRef<Color>(m_pColorArray, offset);
                ref Vector4 lowLeftUV = ref UnsafeUtility.ArrayElementAsRef<Vector4>(m_pUvArray, offset);
                // The corners are written as (xStart,yStart), (xStart,yEnd), (xEnd,yEnd),
                // (xEnd,yStart), and each UV uses the matching corner of the uv rect.
                UnsafeUtility.ArrayElementAsRef<Vector3>(m_pVertexArray, offset) = new Vector3(xStart, yStart , 0.0f);
                lowLeftUV = new Vector4(uv.x, uv.y, (int)fontIdx, (int)atlasIdx);
                lowLeftColor = drawColor;

                offset += 1;
                ref Color lowRightColor = ref UnsafeUtility.ArrayElementAsRef<Color>(m_pColorArray, offset);
                ref Vector4 lowRightUV = ref UnsafeUtility.ArrayElementAsRef<Vector4>(m_pUvArray, offset);
                UnsafeUtility.ArrayElementAsRef<Vector3>(m_pVertexArray, offset) = new Vector3(xStart, yEnd, 0.0f);
                lowRightUV = new Vector4(uv.x, uv.w, (int)fontIdx, (int)atlasIdx);
                lowRightColor = drawColor;
                
                offset += 1;
                ref Color hiRightColor = ref UnsafeUtility.ArrayElementAsRef<Color>(m_pColorArray, offset);
                ref Vector4 hiRightUV = ref UnsafeUtility.ArrayElementAsRef<Vector4>(m_pUvArray, offset);
                UnsafeUtility.ArrayElementAsRef<Vector3>(m_pVertexArray, offset) = new Vector3(xEnd, yEnd, 0.0f);
                hiRightUV = new Vector4(uv.z, uv.w, (int)fontIdx, (int)atlasIdx);
                hiRightColor = drawColor;
                
                offset += 1;
                ref Color hiLeftColor = ref UnsafeUtility.ArrayElementAsRef<Color>(m_pColorArray, offset);
                ref Vector4 hiLeftUV = ref UnsafeUtility.ArrayElementAsRef<Vector4>(m_pUvArray, offset);
                UnsafeUtility.ArrayElementAsRef<Vector3>(m_pVertexArray, offset) = new Vector3(xEnd, yStart, 0.0f);
                hiLeftUV = new Vector4(uv.z, uv.y, (int)fontIdx, (int)atlasIdx);
                hiLeftColor = drawColor;
            }
        }
    }

    [BurstCompile]
    public struct PanelCalcParallel : IJobParallelFor
    {
        [NativeDisableUnsafePtrRestriction]
        public unsafe void* m_pPanelDataArray;// PanelData[]
        [NativeDisableUnsafePtrRestriction]
        public unsafe void* m_pPanelDataIdxArray;// int[]
        /// <summary>
        /// The combined view-projection matrix, applied to each world position with w set to 1.
        /// </summary>
        public Matrix4x4 MainCameraVP;
        /// <summary>
        /// Maps normalized device coordinates in [-1,1] to canvas units centered on the origin; for
        /// example, clip x 0.5 with a half width of 960 gives screen x 480.
        /// </summary>
        public Vector2 HalfCanvasSize;
        /// <summary>
        /// The limit on |x| and |y| in normalized device coordinates; a value of 1.1 keeps a panel
        /// at x 1.05 counted as in screen.
        /// </summary>
        public float ClipBorder;
        public unsafe void Execute(int index)
        {
            int idx = UnsafeUtility.ArrayElementAsRef<int>(m_pPanelDataIdxArray, index);
            ref PanelData panelData = ref UnsafeUtility.ArrayElementAsRef<PanelData>(m_pPanelDataArray, idx);
            Vector3 clipSpacePos = this.WorldToClipPos(panelData.m_kWorldPos);
            
            // The clip-space position is stored so that PanelDataComparer can sort by its z value.
            panelData.m_kClipSpacePos = clipSpacePos;
            panelData.m_kScreenPos = new Vector2(clipSpacePos.x * HalfCanvasSize.x, clipSpacePos.y * HalfCanvasSize.y);
            
            // 透视下的每一帧裁剪处理
            if (Mathf.Abs(clipSpacePos.x) > ClipBorder || Mathf.Abs(clipSpacePos.y) > ClipBorder || clipSpacePos.z > 1.0f || clipSpacePos.z < -1.0f)
            {
                // 不在屏幕内，不渲染
                panelData.m_bInScreen = false;
                // Clip and screen positions have already been written even for off-screen panels;
                // only the flag differs.
                return;
            }
            
            panelData.m_bInScreen = true;
        }

        public Vector3 WorldToClipPos(Vector3 kInPos)
        {
            Matrix4x4 MVPMatrix = MainCameraVP;
        
            Vector4 vec4 = new Vector4(kInPos.x, kInPos.y, kInPos.z, 1.0F);
            vec4 = MVPMatrix * vec4;
        
            // This avoids dividing by zero; the zero result lands at the canvas center with depth
            // 0, which the clip test in Execute accepts.
            if (vec4.w == 0)
            {
                return Vector3.zero;
            }
            // This is the perspective divide into normalized device coordinates; the conversion to
            // Vector3 drops w.
            vec4 /= vec4.w;
            return vec4;
        }
    }
    
    // 深度和优先级的绘制排序规则
    public struct PanelDataComparer : System.Collections.Generic.IComparer<int>
    {
        [NativeDisableUnsafePtrRestriction]
        public unsafe void* m_pPanelDataArray;
        public unsafe int Compare(int indexA, int indexB)
        {
            // The indices are PanelData slots in the raw array, not positions in the list being
            // sorted.
            ref PanelData kPanelDataA = ref UnsafeUtility.ArrayElementAsRef<PanelData>(m_pPanelDataArray, indexA);
            ref PanelData kPanelDataB = ref UnsafeUtility.ArrayElementAsRef<PanelData>(m_pPanelDataArray, indexB);
            
            if (kPanelDataA.m_iPriority != kPanelDataB.m_iPriority)
            {
                // Equal priorities were excluded above, so this test only sees A lower than B, and
                // a higher m_iPriority therefore sorts first.
                if (kPanelDataA.m_iPriority <= kPanelDataB.m_iPriority)
                {
                    return 1;
                }
                return -1;
            }
            
            if (Mathf.Abs(kPanelDataB.m_kClipSpacePos.z - kPanelDataA.m_kClipSpacePos.z) < 0.001f)
            {
                // 深度极小的情况下，按照原顺序处理ＵＩ
                return 0;			
            }
            
            // NOTE:在裁剪坐标系中，每个物体的深度值都映射到 -1, 1 的空间中，所以应该使用裁剪深度来对刚才所获得深度数值进行排序
            if (!(kPanelDataA.m_kClipSpacePos.z > kPanelDataB.m_kClipSpacePos.z))
            {
                // A panel with a larger clip z sorts before a panel with a smaller one; for
                // example, z 0.9 comes before z 0.5, so farther panels come first.
                return 1;
            }
		
            return -1;
        }
    }
}
