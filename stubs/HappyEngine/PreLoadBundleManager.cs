// Stand-in for the in-house engine's bundle preloader (HappyEngine.Runtime.Resource): no bundles and no splash screen here.
namespace HappyEngine.Runtime.Resource
{
    public class PreLoadBundleManager
    {
        // The engine's splash screen is not shown here, so there is nothing to turn off.
        public void DisableSplashScreen() { }

        // No bundles were preloaded, so none is released.
        public void Uninit() { }

        // No shader variants are compiled here, so warming them up finishes at once.
        public void WarmUpShader() { }
    }
}
