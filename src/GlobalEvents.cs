/// <summary>
/// The global events that components register for by name; the ids are GlobalEventType's.
/// </summary>
public static class GlobalEvents
{
    // Dispatched after Lua has changed the language.
    public const int LanguageChanged = (int)GlobalEventType.ChangeLanguage;
    // GM: show language keys in place of the texts.
    public const int AddDefaultKeyInGM = (int)GlobalEventType.GMShowLanguageKey;
    // GM: language keys off again.
    public const int SetKeySwitchInGM = (int)GlobalEventType.GMHideLanguageKey;
}
