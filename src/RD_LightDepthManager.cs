using HappyEngine.Base;

/// <summary>
/// Whether the depth lighting near the toon pipeline is on; UI screens turn it off so the scene
/// light weighs less on them.
/// </summary>
public class RD_LightDepthManager : Singleton<RD_LightDepthManager>
{
    public bool m_bDepthNearByToonPipeline = true;

    public void TurnOnDepthNearByToonPipeline()
    {
        m_bDepthNearByToonPipeline = true;
    }

    public void TurnOffDepthNearByToonPipeline()
    {
        m_bDepthNearByToonPipeline = false;
    }
}
