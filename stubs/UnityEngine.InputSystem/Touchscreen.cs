// Stand-in for UnityEngine.InputSystem.Touchscreen: ten touches, each with its press button; current
// is null until a touchscreen is added.
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public class Touchscreen : InputDevice
    {
        readonly List<TouchControl> m_Touches = new List<TouchControl>();

        public static Touchscreen current { get; private set; }

        public Touchscreen()
        {
            for (int i = 0; i < 10; i++)
            {
                var touch = Add(new TouchControl("touch" + i));
                touch.press = Add(new ButtonControl("touch" + i + "/press"));
                m_Touches.Add(touch);
            }
        }

        public IReadOnlyList<TouchControl> touches => m_Touches;

        // The primary touch's movement since the last frame; nothing moves it here.
        public Vector2Control delta { get; } = new Vector2Control("delta");

        internal override void MakeCurrent() => current = this;

        internal override void OnRemoved()
        {
            if (current == this)
                current = null;
        }
    }
}
