namespace Obf_eA
{
    /// <summary>
    /// World streaming settings that depend on the streaming mode.
    /// </summary>
    public static class Obf_Ji
    {
        /// <summary>
        /// Applies the default and horizon streaming settings of the current quality level again, so that a change of
        /// WS_WorldStreamProxy.CompatibleMode takes effect on the running world.
        /// </summary>
        public static void Obf_RzC()
        {
            WS_WorldStreamProxy.RefreshDefaultSettings();
            WS_WorldStreamProxy.RefreshHorizonSettings();
        }
    }
}
