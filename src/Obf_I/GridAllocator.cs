/*
 * Hands out uint indices for grid slots, reusing freed indices last-in first-out before issuing
 * fresh ones, and grows capacity through Expand when fresh indices run out. DynamicMapData shares
 * the singleton across all nav blocks and calls Reset on Destroy, which runs ClearAll and then
 * Init with OBJECT_POOL_MAX. Index 0 is reserved as DynamicMapConst.InvalidAllocIndex.
 */
using System.Collections.Generic;
using UnityEngine;
using HappyEngine.Base;

namespace Obf_I
{
    public partial class GridAllocator : Singleton<GridAllocator>
    {
        public static readonly int OBJECT_POOL_MAX = 100;
        public static readonly int MAX_ALLOC_COUNT = 10000;

        private int m_iTotalAllocCount;

        private uint m_uCurAllocIndex;

        private bool m_bInited;
        private int m_iUsedCount;

        private bool m_bDebug;

        public string Name;
        private int m_iExpandSize;

        private List<uint> m_kFreeIndexList;

        public void Init(int initCount)
        {
            // Only the first call expands; later calls return at once while m_bInited stays true.
            if (m_bInited) return;
            m_bInited = true;
            Expand(initCount);
        }

        /// <summary>
        /// A fresh index is pre-incremented, so the first is 1 and never the invalid 0. While
        /// m_iTotalAllocCount is 100, fresh indices run from 1 to 99 before Expand is tried. If
        /// Expand adds no room, the result is InvalidAllocIndex.
        /// </summary>
        public uint Alloc()
        {
            m_iUsedCount++;
            if (m_kFreeIndexList.Count > 0)
            {
                var lastIndex = m_kFreeIndexList.Count - 1;
                var result = m_kFreeIndexList[lastIndex];
                m_kFreeIndexList.RemoveAt(lastIndex);
                return result;
            }

            if (m_uCurAllocIndex >= m_iTotalAllocCount - 1)
            {
                Expand(m_iExpandSize);
                if (m_uCurAllocIndex >= m_iTotalAllocCount - 1)
                {
                    Debug.LogError("分配内存失败");
                    return DynamicMapConst.InvalidAllocIndex;
                }
            }

            return ++m_uCurAllocIndex;
        }

        /// <summary>
        /// The invalid index is refused and leaves the used count unchanged; any other index joins
        /// the free list, where the next Alloc takes it first.
        /// </summary>
        public bool Free(uint index)
        {
            if (index == DynamicMapConst.InvalidAllocIndex) return false;
            m_iUsedCount--;
            m_kFreeIndexList.Add(index);
            return true;
        }

        public void LogState(string preFix)
        {
            var poolCount = m_kFreeIndexList.Count;
            Debug.Log(string.Format("preFix:{0}, totalAllocCount:{1}, curAllocIndex:{2}, poolCount:{3}",
                preFix, m_iTotalAllocCount, m_uCurAllocIndex, poolCount));
        }

        public void Reset()
        {
            ClearAll();
            Init(OBJECT_POOL_MAX);
        }
    }
}
