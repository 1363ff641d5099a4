// Stand-in for the Ro3Emu localisation hook (Ro3Emu.Loc.Ro3Loc): it keeps the locale the game selects and hands names and texts back as they are.
namespace Ro3Emu.Loc
{
    public static class Ro3Loc
    {
        public static string CurrentLocale { get; private set; }

        public static void SelectLocale(string locale) => CurrentLocale = locale;

        // The language name that assets are kept under.
        public static string AssetLocale(string language) => language;

        // The text shown for a language key.
        public static string Sid(string text, long sid) => text;
    }
}
