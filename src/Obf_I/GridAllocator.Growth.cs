using System.Collections.Generic;

namespace Obf_I
{
    public partial class GridAllocator
    {
        /// <summary>
        /// Grows the capacity by count slots (at least one); later growths add the same amount.
        /// </summary>
        private void Expand(int count)
        {
            if (count <= 0)
                count = OBJECT_POOL_MAX;
            if (m_iExpandSize <= 0)
                m_iExpandSize = count;
            if (m_kFreeIndexList == null)
                m_kFreeIndexList = new List<uint>(count);
            m_iTotalAllocCount += count;
        }

        /// <summary>
        /// Forgets every index handed out, so Init can start again.
        /// </summary>
        private void ClearAll()
        {
            m_kFreeIndexList?.Clear();
            m_iTotalAllocCount = 0;
            m_uCurAllocIndex = 0;
            m_iUsedCount = 0;
            m_iExpandSize = 0;
            m_bInited = false;
        }
    }
}
