using System.Collections.Generic;

namespace Obf_CA {
    /// <summary>
    /// Keeps track of the SDK calls that stay in effect (a login, a registered callback) by name,
    /// with whether the call was accepted, until they are ended.
    /// </summary>
    public static class Obf_di
    {
        private static readonly Dictionary<string, bool> s_active = new Dictionary<string, bool>();

        public static void Obf_PXC(string name, bool accepted)
        {
            lock (s_active) s_active[name] = accepted;
        }

        public static void Obf_qXC(string name)
        {
            lock (s_active) s_active.Remove(name);
        }
    }
}
