// Stand-in for UnityEngine.InputSystem.Controls.ButtonControl: pressed state and the frame it changed in.
namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl : InputControl
    {
        int m_PressFrame = -1, m_ReleaseFrame = -1;

        public ButtonControl(string name) : base(name) { }

        public bool isPressed { get; private set; }
        public bool wasPressedThisFrame => m_PressFrame == Time.frameCount;
        public bool wasReleasedThisFrame => m_ReleaseFrame == Time.frameCount;

        // A change takes effect at once and counts as happening in the next frame, the one that
        // reads it; the device then updates its derived controls and the enabled actions.
        internal void SetPressed(bool pressed)
        {
            if (isPressed == pressed)
                return;
            isPressed = pressed;
            if (pressed)
                m_PressFrame = Time.frameCount + 1;
            else
                m_ReleaseFrame = Time.frameCount + 1;
            device?.OnControlChanged(this);
        }
    }

    public class KeyControl : ButtonControl
    {
        public KeyControl(Key key, string name) : base(name) => keyCode = key;

        public Key keyCode { get; }
    }

    public class Vector2Control : InputControl<Vector2>
    {
        public Vector2Control(string name) : base(name) { }
    }

    public class TouchControl : InputControl
    {
        public TouchControl(string name) : base(name) { }

        public ButtonControl press { get; internal set; }
    }
}
