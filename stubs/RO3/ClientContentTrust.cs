// Stand-in for the client's content trust check (RO3.ClientSecurity): protocol data is handed out
// only with a verified signature, and nothing here can verify one, so every read is refused.
using System.Security;

namespace RO3.ClientSecurity
{
    public static class ClientContentTrust
    {
        public static string ReadVerifiedProtocolBase64(string folder)
        {
            throw new SecurityException("Protocol data in " + folder + " has no verified signature.");
        }
    }
}
