/// <summary>
/// The touch-event types of a UI element: a finger's event data and the callbacks for one- and
/// two-finger changes that Lua functions are bridged to.
/// </summary>
public class UI_TouchEvent
{
    public class UITouchEventData
    {
    }

    public delegate void onOneFingerChange(UITouchEventData data);
    public delegate void onTwoFingerChange(UITouchEventData first, UITouchEventData second);
}
