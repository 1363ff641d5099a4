/*
 * Sound bank loader interface. It sets the localized audio folder and platform, and loads a bank
 * by id either from a byte array in memory or by id alone. Both load calls take a callback for
 * when loading is done and a LuaArrAccess argument. Initialize, Tick and Shutdown complete the
 * interface.
 */
namespace WwiseBridge
{
    public interface IWwiseBankLoader
    {
        void SetLanguage(string localizedAudioFolder, string platformString);
        void LoadBankFromMemory(uint soundBankID, byte[] inMemoryBankPtr, System.Action onLoaded, LuaArrAccess model);
        void LoadBank(uint soundBankID, System.Action onLoaded, LuaArrAccess model);
        void Initialize();
        void Tick();
        void Shutdown();
    }
} // namespace WwiseBridge
