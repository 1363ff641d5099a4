// Stand-in for Unity UI's Graphic and MaskableGraphic: a UI element whose mesh is rebuilt through OnPopulateMesh at the canvas update after it is marked dirty, and handed to its CanvasRenderer (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// Dirty graphics are queued once; each willRenderCanvases empties the queue and gives every
    /// live, active one a new mesh, material and texture on its CanvasRenderer.
    /// </summary>
    public abstract class Graphic : MonoBehaviour
    {
        static readonly List<Graphic> s_Dirty = new List<Graphic>();
        static Material s_DefaultUI;
        static Texture2D s_White;

        static Graphic() => Canvas.willRenderCanvases += Rebuild;

        protected static Texture2D s_WhiteTexture => s_White ?? (s_White = new Texture2D(4, 4) { name = "UnityWhite" });
        public static Material defaultGraphicMaterial => s_DefaultUI ?? (s_DefaultUI = new Material { name = "Default UI Material" });

        [SerializeField] protected Material m_Material;
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;

        public virtual Material defaultMaterial => defaultGraphicMaterial;
        public virtual Material material
        {
            get => m_Material != null ? m_Material : defaultMaterial;
            set { m_Material = value; SetMaterialDirty(); }
        }
        public virtual Texture mainTexture => s_WhiteTexture;
        public RectTransform rectTransform => transform as RectTransform;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

        protected virtual void Awake() { }
        protected virtual void OnEnable() => SetVerticesDirty();
        protected virtual void OnDisable() { }

        public virtual void SetMaterialDirty() => SetVerticesDirty();
        public virtual void SetVerticesDirty()
        {
            if (!s_Dirty.Contains(this))
                s_Dirty.Add(this);
        }

        /// <summary>
        /// Gives an empty mesh here, unlike Unity, whose base Graphic draws a quad over its rect in
        /// its color.
        /// </summary>
        protected virtual void OnPopulateMesh(VertexHelper vh) => vh.Clear();

        static void Rebuild()
        {
            Graphic[] dirty = s_Dirty.ToArray();
            s_Dirty.Clear();
            foreach (Graphic g in dirty)
            {
                if (!g || !g.isActiveAndEnabled)
                    continue;
                var vh = new VertexHelper();
                g.OnPopulateMesh(vh);
                var mesh = new Mesh();
                vh.FillMesh(mesh);
                g.canvasRenderer.SetMesh(mesh);
                g.canvasRenderer.SetMaterial(g.material, g.mainTexture);
            }
        }
    }

    // The project's UI build adds colourfulness and exposure to the vertex stream; full colour, no exposure.
    public abstract class MaskableGraphic : Graphic
    {
        protected float m_ColorFulness = 1f;
        protected float m_iExposureValue;
    }
}
