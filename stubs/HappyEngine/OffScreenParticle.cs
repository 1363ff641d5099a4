// Stand-in for the in-house engine's off-screen particle render feature (HappyEngine.OffScreenParticle, and its helpers OffScreenParticle.OSPUtils): no render pipeline draws here, so there is no such feature to find.
namespace HappyEngine.OffScreenParticle
{
    public class OffScreenParticleRenderFeature
    {
        public bool scaleClosed;
    }
}

namespace OffScreenParticle
{
    public static class OSPUtils
    {
        public static HappyEngine.OffScreenParticle.OffScreenParticleRenderFeature GetOSPRenderFeature() => null;

        public static void CloseOSPScale(HappyEngine.OffScreenParticle.OffScreenParticleRenderFeature feature, bool close) => feature.scaleClosed = close;
    }
}
