// Stand-in for the game's UI package's IButtonState: a pointer button's state in this frame.
namespace UnityEngine.EventSystems
{
    public interface IButtonState
    {
        bool wasPressedThisFrame { get; }
    }
}
