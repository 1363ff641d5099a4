// Stand-in for the in-house engine's remote switches (Bsf_Remote): no remote configuration is received, so nothing is required.
namespace HappyEngine.Base
{
    public static class Bsf_Remote
    {
        public static bool IsCompatibleModeRequired() => false;
    }
}
