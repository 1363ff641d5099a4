// Stand-in for the in-house launcher's version proxy (HappyEngine.Runtime.NewRuntimeSystem.GameVersionProxy): it asks the handler the game sets; with none set the local version is empty.
namespace HappyEngine.Runtime.NewRuntimeSystem
{
    public interface IGameVersion
    {
        string LocalVersion();
    }

    public static class GameVersionProxy
    {
        static IGameVersion s_Handler;

        public static void SetImplementHandler(IGameVersion handler) => s_Handler = handler;

        public static string LocalVersion() => s_Handler?.LocalVersion() ?? string.Empty;
    }
}
