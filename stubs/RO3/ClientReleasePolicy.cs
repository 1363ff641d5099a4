// Stand-in for the client's release policy (RO3.ClientSecurity): a hotfix must be signed for the
// release, and there is no signed hotfix here, so every one is refused.
using System.Security;

namespace RO3.ClientSecurity
{
    public static class ClientReleasePolicy
    {
        public static void RejectUnsignedHotfix()
        {
            throw new SecurityException("Hotfix rejected: the client release policy accepts only signed hotfixes.");
        }
    }
}
