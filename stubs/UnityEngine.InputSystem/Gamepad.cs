// Stand-in for UnityEngine.InputSystem.Gamepad: a gamepad device, current while one is attached.
namespace UnityEngine.InputSystem
{
    public class Gamepad : InputDevice
    {
        public static Gamepad current { get; private set; }

        internal override void MakeCurrent() => current = this;

        internal override void OnRemoved()
        {
            if (current == this)
                current = null;
        }
    }
}
