/// <summary>
/// A plugin of the UI layout, handed to Lua callbacks (Action&lt;UILayoutPlugin&gt;); no member of it is
/// called.
/// </summary>
public class UILayoutPlugin
{
}
