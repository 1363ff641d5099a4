/*
 * Holds a sprite with its atlas UV rectangle and derives slicing data from it. Init reads the
 * sprite's outer and inner UVs and classifies it as a single cell, a horizontal or vertical
 * three-part strip, or a nine-slice. For sliced kinds it also stores padding, border, pixel size
 * and four UV points remapped into UvRect. Copy duplicates all of this into another instance.
 */
using System;
using UnityEngine;

namespace HUDUber
{
    [Serializable]
    public class MeshUISprite
    {
        public enum Type
        {
            None = 0,
            Cell, 
            Grid3Horizontal, 
            Grid3Vertical, 
            Grid9,
            Texture
        }

        [Header("图集UV")]
        public Rect UvRect;
        [Header("材质贴图")]
        public Sprite m_kSprite;

        [HideInInspector]
        public string m_sSpriteName;
        [HideInInspector]
        public Type m_eType;
        [HideInInspector]
        public Vector4 m_kOuter;
        [HideInInspector]
        public Vector4 m_kInner;
        [HideInInspector]
        public Vector4 m_kPadding;
        [HideInInspector]
        public Vector4 m_kBorder;
        [HideInInspector]
        public Vector2 m_kSize;
        [HideInInspector]
        public Vector2[] m_kUVScratch;

        /// <summary>
        /// The source's scratch points are copied into this instance's own four-element array,
        /// allocated once, so the two instances never share one array.
        /// </summary>
        public void Copy(MeshUISprite kMainSprite)
        {
            m_kSprite = kMainSprite.m_kSprite;
            m_sSpriteName = kMainSprite.m_sSpriteName;
            UvRect = kMainSprite.UvRect;
            m_eType = kMainSprite.m_eType;
            m_kOuter = kMainSprite.m_kOuter;
            m_kInner = kMainSprite.m_kInner;
            m_kPadding = kMainSprite.m_kPadding;
            m_kBorder = kMainSprite.m_kBorder;
            m_kSize = kMainSprite.m_kSize;
            if (m_kUVScratch == null)
            {
                m_kUVScratch = new Vector2[4];
            }
            kMainSprite.m_kUVScratch.CopyTo(m_kUVScratch, 0);
        }

        public void Init()
        {
            m_kOuter = UnityEngine.Sprites.DataUtility.GetOuterUV(m_kSprite);
            m_kInner = UnityEngine.Sprites.DataUtility.GetInnerUV(m_kSprite);

            // A border shows up as an inner UV edge lying past the outer one, and Epsilon keeps
            // equal values from counting as a border. Example: outer x 0.1, inner x 0.2, with
            // outer y equal to inner y, gives Grid3Horizontal.
            if (m_kOuter.x + Mathf.Epsilon < m_kInner.x)
            {
                if (m_kOuter.y + Mathf.Epsilon < m_kInner.y)
                {
                    m_eType = Type.Grid9;
                }
                else
                {
                    m_eType = Type.Grid3Horizontal;
                }
            }
            else
            {
                if (m_kOuter.y + Mathf.Epsilon < m_kInner.y)
                {
                    m_eType = Type.Grid3Vertical;
                }
                else
                {
                    m_eType = Type.Cell;
                }
            }

            // Cell sprites leave padding, border, size and scratch points as they were before.
            if (m_eType != Type.Cell)
            {
                m_kPadding = UnityEngine.Sprites.DataUtility.GetPadding(m_kSprite);
                m_kBorder = m_kSprite.border;
                m_kSize = m_kSprite.rect.size;

                if (m_kUVScratch == null)
                {
                    m_kUVScratch = new Vector2[4];
                }

                // The points run outer min, inner min, inner max, outer max, which are the slice
                // edges along each axis.
                m_kUVScratch[0] = new Vector2(m_kOuter.x, m_kOuter.y);
                m_kUVScratch[1] = new Vector2(m_kInner.x, m_kInner.y);
                m_kUVScratch[2] = new Vector2(m_kInner.z, m_kInner.w);
                m_kUVScratch[3] = new Vector2(m_kOuter.z, m_kOuter.w);
                for (int j = 0; j < m_kUVScratch.Length; ++j)
                {
                    // Sprite-relative UVs are mapped into the atlas rect. Example: with UvRect x
                    // 0.5 and width 0.25, u 0.4 becomes 0.5 + 0.4 * 0.25 = 0.6.
                    m_kUVScratch[j].x = UvRect.x + m_kUVScratch[j].x * UvRect.width;
                    m_kUVScratch[j].y = UvRect.y + m_kUVScratch[j].y * UvRect.height;
                }
            }
        }
    }
}
