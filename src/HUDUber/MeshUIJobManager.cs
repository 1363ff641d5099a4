/*
 * Owns the persistent native buffers for one batched UI mesh, plus the pools of PanelData and
 * DrawData slots that nodes claim. Slots come from GetFree*, which tries the free queue first and
 * then the next never-used index, and go back through Release*, which only enqueues. Each frame
 * OnDraw schedules panel culling, then a sort of the panel index array, then the per-node mesh job
 * that writes vertices, colors and UVs. FinishDraw waits for that chain and rebuilds a Mesh from
 * the first m_iSpriteCnt quads. This class never sets m_iPanelDataCnt or m_iDrawDataCnt; OnDraw
 * reads them as they stand.
 */
using System.Collections.Generic;
using HappyEngine.Base;
using UnityEngine;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Jobs;
using Unity.Jobs.LowLevel.Unsafe;
using Unity.Mathematics;
using Debug = UnityEngine.Debug;

namespace HUDUber
{
    /// <summary>
    /// Job数据流程
    /// 主线程 -> job线程 -> 主线程
    /// </summary>
    public class MeshUIJobManager : SingletonMonoBehaviour<MeshUIJobManager>
    {
        #region 合批Job参数

        /// <summary>
        /// Capacity chain: 500 panels, 2000 nodes, 8000 sprites, 32000 vertices. Being static, the
        /// values must be settled before Init sizes the arrays.
        /// </summary>
        public static int MaxPanelCount = 500;
        public static int  MaxNodeCount = MaxPanelCount * 4;
        public static int  MaxSpriteCount = MaxNodeCount * 4;
        public static int  MaxVertCount = MaxSpriteCount * 4;
        /// <summary>
        /// High-water marks for the counts, updated in OnDraw.
        /// </summary>
        public static int  MaxDrawCount = 0;
        public static int  MaxDrawPanelCount = 0;
        [NativeDisableParallelForRestriction]
        public NativeArray<Vector3> m_kVertexArray;
        [NativeDisableParallelForRestriction]
        public NativeArray<Vector4> m_kUvArray;
        [NativeDisableParallelForRestriction]
        public NativeArray<Color> m_kColorArray;
        [NativeDisableParallelForRestriction]
        public TriangleIdxArray m_kTriangleIdxArray;
        [NativeDisableParallelForRestriction]
        public NativeArray<PanelData> m_kPanelDataArray;
        [NativeDisableParallelForRestriction]
        public NativeArray<int> m_kPanelDataIdxArray;
        [NativeDisableParallelForRestriction]
        public NativeArray<DrawData> m_kDrawDataArray;
        [NativeDisableParallelForRestriction]
        public NativeArray<int> m_kDrawDataIdxArray;
        /// <summary>
        /// Next slot that has never been handed out; every index below it has been issued at least
        /// once.
        /// </summary>
        public int m_iAvailDrawDataIdx;
        /// <summary>
        /// Released indices, handed out again before any new index.
        /// </summary>
        public Queue<int> m_iAvailDrawDataQue;
        public int m_iAvailPanelDataIdx;
        public Queue<int> m_iAvailPanelDataQue;
        //数组索引
        [NativeDisableUnsafePtrRestriction]
        public unsafe void* m_pPanelDataArray;
        [NativeDisableUnsafePtrRestriction]
        public unsafe void* m_pDrawDataArray;
        public int m_iPanelDataCnt;
        public int m_iDrawDataCnt;
        public int m_iSpriteCnt;
        private PanelDataComparer m_kPanelComparer;
        public JobHandle m_kJobHandle;
        public bool m_bStartJob;
        public int MaxVertices;

        #endregion

        /// <summary>
        /// All buffers are persistent and live until UnInit. The triangle buffer holds 6 indices
        /// per sprite, and the comparer gets the panel pointer so the sort can compare panels by
        /// index.
        /// </summary>
        public unsafe void Init()
        {
            m_bStartJob = false;
            m_kVertexArray = new NativeArray<Vector3>(MaxVertCount, Allocator.Persistent);
            m_kUvArray = new NativeArray<Vector4>(MaxVertCount, Allocator.Persistent);
            m_kColorArray = new NativeArray<Color>(MaxVertCount, Allocator.Persistent);
            m_kTriangleIdxArray = new TriangleIdxArray(MaxSpriteCount * 6);
            m_iAvailDrawDataIdx = 0;
            m_iAvailPanelDataIdx = 0;
            m_iAvailDrawDataQue = new Queue<int>();
            m_iAvailPanelDataQue = new Queue<int>();
            
            m_kPanelDataArray = new NativeArray<PanelData>(MaxPanelCount, Allocator.Persistent);
            m_kPanelDataIdxArray = new NativeArray<int>(MaxPanelCount, Allocator.Persistent);
            m_kDrawDataArray = new NativeArray<DrawData>(MaxNodeCount, Allocator.Persistent);
            m_kDrawDataIdxArray = new NativeArray<int>(MaxNodeCount, Allocator.Persistent);
            m_pPanelDataArray = NativeArrayUnsafeUtility.GetUnsafePtr(m_kPanelDataArray);
            m_pDrawDataArray = NativeArrayUnsafeUtility.GetUnsafePtr(m_kDrawDataArray);
            m_kPanelComparer = new PanelDataComparer()
            {
                m_pPanelDataArray = m_pPanelDataArray
            };
        }

        public unsafe void UnInit()
        {
            m_kVertexArray.Dispose();
            m_kUvArray.Dispose();
            m_kColorArray.Dispose();
            m_kTriangleIdxArray.Release();
            m_iAvailDrawDataQue.Clear();
            m_iAvailPanelDataQue.Clear();
            m_kPanelDataArray.Dispose();
            m_kPanelDataIdxArray.Dispose();
            m_kDrawDataArray.Dispose();
            m_kDrawDataIdxArray.Dispose();
            m_pPanelDataArray = null;
            m_pDrawDataArray = null;
        }

        /// <summary>
        /// Returns a reference straight into native memory with no bounds check, so iIdx must lie
        /// in 0..MaxNodeCount-1.
        /// </summary>
        public unsafe ref DrawData GetDrawData(int iIdx)
        {
            return ref UnsafeUtility.ArrayElementAsRef<DrawData>(m_pDrawDataArray, iIdx);
        }

        /// <summary>
        /// Example: after 0, 1 and 2 are issued and 1 is released, the next calls return 1 and then
        /// 3. When both sources are exhausted, it logs and returns -1.
        /// </summary>
        public int GetFreeDrawData()
        {
            int iIdx;
            if (m_iAvailDrawDataQue.Count > 0)
            {
                iIdx = m_iAvailDrawDataQue.Dequeue();
            }
            else if(m_iAvailDrawDataIdx < m_kDrawDataArray.Length)
            {
                iIdx = m_iAvailDrawDataIdx++;
            }
            else
            {
                Debug.LogErrorFormat("DrawData 分配失败,当前使用中DrawData已达上限, idx:{0}, dataArrayLength:{1}, availDrawQueueCount:{2}", m_iAvailDrawDataIdx, m_kDrawDataArray.Length, m_iAvailDrawDataQue.Count);
                return -1;
            }
            return iIdx;
        }

        /// <summary>
        /// Only enqueues; the slot's DrawData contents are left as they are.
        /// </summary>
        public void ReleaseDrawData(int iIdx)
        {
            m_iAvailDrawDataQue.Enqueue(iIdx);
        }

        public unsafe ref PanelData GetPanelData(int iIdx)
        {
            return ref UnsafeUtility.ArrayElementAsRef<PanelData>(m_pPanelDataArray, iIdx);
        }

        public int GetFreePanelData()
        {
            int iIdx;
            if (m_iAvailPanelDataQue.Count > 0)
            {
                iIdx = m_iAvailPanelDataQue.Dequeue();
            }
            else if(m_iAvailPanelDataIdx < m_kPanelDataArray.Length)
            {
                iIdx = m_iAvailPanelDataIdx++;
            }
            else
            {
                Debug.LogError("PanelData 分配失败,当前使用中PanelData已达上限");
                return -1;
            }
            return iIdx;
        }
        /// <summary>
        /// 超出上限
        /// </summary>
        /// <returns></returns>
        public bool IsOverSize()
        {
            if (m_iAvailPanelDataIdx >= m_kPanelDataArray.Length && m_iAvailPanelDataQue.Count <= 0)
                return true;
            if (m_iAvailDrawDataIdx >= m_kDrawDataArray.Length && m_iAvailDrawDataQue.Count <= 0)
                return true;
            return false;
        }

        public void ReleasePanelData(int iIdx)
        {
            m_iAvailPanelDataQue.Enqueue(iIdx);
        }
        
        /// <summary>
        /// Returned by ref so callers fill the same array the jobs read and sort.
        /// </summary>
        public ref NativeArray<int> GetPanelDataIdxArray()
        {
            return ref m_kPanelDataIdxArray;
        }

        public ref NativeArray<int> GetDrawDataIdxArray()
        {
            return ref m_kDrawDataIdxArray;
        }
        
        public unsafe void OnDraw()
        {
            if (m_iPanelDataCnt <= 0 && m_iDrawDataCnt <= 0)
            {
                // No jobs are scheduled, but FinishDraw still clears the mesh.
                m_kJobHandle = default(JobHandle);
                m_iSpriteCnt = 0;
                m_bStartJob = true;
                return;
            }
            // This flag makes FinishDraw wait for the jobs and then rebuild the mesh.
            m_bStartJob = true;
            
            //排序依赖
            void* pPanelDataIdxArray = NativeArrayUnsafeUtility.GetUnsafePtr(m_kPanelDataIdxArray);
            // Sorts the first m_iPanelDataCnt panel indices; the comparer reads PanelData through
            // the shared pointer.
            var SortJob = NativeSortExtension.SortJob((int*)pPanelDataIdxArray, m_iPanelDataCnt, m_kPanelComparer);
            //遮挡裁减
            PanelCalcParallel kPanelCalcParallel = new PanelCalcParallel()
            {
                m_pPanelDataArray = m_pPanelDataArray,
                m_pPanelDataIdxArray = pPanelDataIdxArray,
                ClipBorder = MeshUIManager.ClipBorder,
                MainCameraVP = MeshUIManager.Instance.GetMainCameraVP(),
                HalfCanvasSize = MeshUIManager.Instance.GetHalfScreen(),
            };
            // When either count exceeds its mark, both marks are overwritten with the current
            // counts.
            if(MaxDrawCount < m_iDrawDataCnt || MaxDrawPanelCount < m_iPanelDataCnt)
            {
                MaxDrawCount = m_iDrawDataCnt;
                MaxDrawPanelCount = m_iPanelDataCnt;
            }
            // Example: 8 workers and 1000 panels give 1000/32 = 31, which is clamped up to 64.
            int iBatchCnt = math.clamp(m_iPanelDataCnt / (JobsUtility.JobWorkerCount * 4), 64, 256);
            if (m_iDrawDataCnt > 0)
            {
                void* pVertexArray = NativeArrayUnsafeUtility.GetUnsafePtr(m_kVertexArray);
                void* pColorArray = NativeArrayUnsafeUtility.GetUnsafePtr(m_kColorArray);
                void* pUvArray = NativeArrayUnsafeUtility.GetUnsafePtr(m_kUvArray);
                void* pDrawDataIdxArray = NativeArrayUnsafeUtility.GetUnsafePtr(m_kDrawDataIdxArray);
                //mesh数据
                MeshUIDrawParallel kMeshUIDrawParallel = new MeshUIDrawParallel()
                {
                    m_pDrawDataArray = m_pDrawDataArray,
                    m_pPanelDataArray = m_pPanelDataArray,
                    m_pDrawDataIdxArray = (int*)pDrawDataIdxArray,
                    m_pVertexArray = (float3*)pVertexArray,
                    m_pColorArray = (float4*)pColorArray,
                    m_pUvArray = (float4*)pUvArray,
                };
                //生成mesh
                int meshBatch = math.clamp(m_iDrawDataCnt / (JobsUtility.JobWorkerCount * 4), 64, 256);
                //先计算遮挡裁减,等待完成后计算mesh
                m_kJobHandle = kMeshUIDrawParallel.Schedule(m_iDrawDataCnt, meshBatch, SortJob.Schedule(kPanelCalcParallel.Schedule(m_iPanelDataCnt, iBatchCnt, default(JobHandle))));
            }
            else
            {
                // With no nodes to draw, only culling and the sort are scheduled.
                m_kJobHandle = SortJob.Schedule(kPanelCalcParallel.Schedule(m_iPanelDataCnt, iBatchCnt, default(JobHandle)));
            }
            // Sends the scheduled jobs to the worker threads now instead of leaving them queued.
            JobHandle.ScheduleBatchedJobs();
        }
        
        /// <summary>
        /// Does nothing unless OnDraw ran since the last call. Complete blocks the main thread, and
        /// the mesh is cleared each time, so zero sprites leaves it empty.
        /// </summary>
        public void FinishDraw(Mesh kMesh)
        {
            if (m_bStartJob)
            {
                m_kJobHandle.Complete();
                m_bStartJob = false;
                kMesh.Clear();
                if (m_iSpriteCnt > 0)
                {
                    ApplyMesh(kMesh);
                }
            }
        }

        public void ApplyMesh(Mesh kMesh)
        {
            // Four vertices and six indices per sprite; for example, 3 sprites use 12 vertices and
            // 18 indices.
            int iVertCnt = m_iSpriteCnt * 4;
            kMesh.SetVertices(m_kVertexArray, 0, iVertCnt);
            kMesh.SetUVs(0, m_kUvArray, 0, iVertCnt);
            kMesh.SetColors(m_kColorArray, 0, iVertCnt);
            // Extends the cached triangle list before it is read, so the first m_iSpriteCnt*6
            // indices are filled.
            m_kTriangleIdxArray.CheckCount(m_iSpriteCnt);
            // Passing false for calculateBounds means this call does not recompute the mesh
            // bounds.
            kMesh.SetIndices(m_kTriangleIdxArray.GetData(), 0, m_iSpriteCnt * 6, MeshTopology.Triangles, 0, false, 0);
        }

    }

    /// <summary>
    /// The index pattern depends only on a quad's position, so entries are written once and the
    /// filled part only grows.
    /// </summary>
    public class TriangleIdxArray
    {
        private int m_iCurSpriteCnt;
        public NativeArray<int> m_kTriangleIdxArray;
        public TriangleIdxArray(int iSize)
        {
            m_iCurSpriteCnt = 0;
            m_kTriangleIdxArray = new NativeArray<int>(iSize, Allocator.Persistent);
        }
        
        public void Release()
        {
            m_iCurSpriteCnt = 0;
            m_kTriangleIdxArray.Dispose();
        }
        
        /// <summary>
        /// Smaller or equal counts do nothing. Example: filled for 2 sprites and asked for 3, it
        /// starts at vertex 8, array slot 12, and writes 8,9,10,10,11,8.
        /// </summary>
        public void CheckCount(int iSpriteCnt)
        {
            if (iSpriteCnt > m_iCurSpriteCnt)
            {
                int iNewBeginIdx = m_iCurSpriteCnt * 4;
                int iArrayIdx = m_iCurSpriteCnt * 6;
                m_iCurSpriteCnt = iSpriteCnt;
                int iMaxVertCnt = m_iCurSpriteCnt * 4;
                // Each quad becomes two triangles: (0,1,2) and (2,3,0) relative to its first
                // vertex.
                for (int i = iNewBeginIdx; i < iMaxVertCnt; i += 4)
                {
                    m_kTriangleIdxArray[iArrayIdx++] = i;
                    m_kTriangleIdxArray[iArrayIdx++] = i + 1;
                    m_kTriangleIdxArray[iArrayIdx++] = i + 2;
                    m_kTriangleIdxArray[iArrayIdx++] = i + 2;
                    m_kTriangleIdxArray[iArrayIdx++] = i + 3;
                    m_kTriangleIdxArray[iArrayIdx++] = i;
                }
            }
        }
        
        public ref NativeArray<int> GetData()
        {
            return ref m_kTriangleIdxArray;
        }
    }

}
