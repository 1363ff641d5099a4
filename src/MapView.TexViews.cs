/// <summary>
/// The layers of a map view as UI graphics read them (mapTexes), and the size of the map texture
/// their vertices are laid out in (mapTemplateView).
/// </summary>
public partial class MapView
{
    public class TexViews
    {
        public MapTexView pictureTex;
        public MapTexView spriteTex;
        public MapTexView decorationTex;
        public MapTexView textTex;
    }

    public class TemplateView
    {
        public float _targetWidth;
        public float _targetHeight;
    }

    private TexViews m_TexViews;
    private Obf_jA m_TexViewsRenderer;
    private readonly TemplateView m_TemplateView = new TemplateView();

    /// <summary>
    /// Null until the view has its renderer (Obf_th); rebuilt when the renderer is replaced.
    /// </summary>
    public TexViews mapTexes
    {
        get
        {
            if (m_Renderer == null)
            {
                return null;
            }

            if (m_TexViewsRenderer != m_Renderer)
            {
                m_TexViewsRenderer = m_Renderer;
                m_TexViews = new TexViews
                {
                    pictureTex = m_Renderer.BgHudMesh != null ? new MapTexView(m_Renderer.BgHudMesh) : null,
                    spriteTex = m_Renderer.SpriteHudMesh != null ? new MapTexView(m_Renderer.SpriteHudMesh) : null,
                    decorationTex = m_Renderer.AreaHudMesh != null ? new MapTexView(m_Renderer.AreaHudMesh) : null,
                    textTex = m_Renderer.TxtHudMesh != null ? new MapTexView(m_Renderer.TxtHudMesh) : null,
                };
            }

            return m_TexViews;
        }
    }

    public TemplateView mapTemplateView
    {
        get
        {
            m_TemplateView._targetWidth = m_Config.PathfindWidth;
            m_TemplateView._targetHeight = m_Config.PathfindHeight;
            return m_TemplateView;
        }
    }
}
