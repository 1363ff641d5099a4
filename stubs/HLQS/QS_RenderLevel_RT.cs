// Stand-in for the quality system's render-texture pool (HLQS.Render.QS_RenderLevel_RT): a returned texture is kept and handed out again for the same size, or destroyed when release is allowed.
using System.Collections.Generic;
using UnityEngine;

namespace HLQS.Render
{
    public class QS_RenderLevel_RT
    {
        readonly List<RenderTexture> m_Free = new List<RenderTexture>();

        public RenderTexture NewRenderTexture(int width, int height, int depth, bool useMipMap, RenderTextureFormat format)
        {
            RenderTexture rt = m_Free.Find(t => t != null && t.width == width && t.height == height);
            if (rt != null)
            {
                m_Free.Remove(rt);
                return rt;
            }
            return new RenderTexture(width, height, depth) { format = format };
        }

        public void ReturnNewRenderTexture(RenderTexture rt, bool bOnAllowRelease)
        {
            if (rt == null)
                return;
            if (bOnAllowRelease)
                Object.Destroy(rt);
            else if (!m_Free.Contains(rt))
                m_Free.Add(rt);
        }
    }
}
