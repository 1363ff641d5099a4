// Stand-in for UnityEngine.InputSystem.Mouse: the mouse buttons; current is null until a mouse is added.
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public class Mouse : InputDevice
    {
        public static Mouse current { get; private set; }

        public Mouse()
        {
            leftButton = Add(new ButtonControl("leftButton"));
            rightButton = Add(new ButtonControl("rightButton"));
            middleButton = Add(new ButtonControl("middleButton"));
        }

        public ButtonControl leftButton { get; }
        public ButtonControl rightButton { get; }
        public ButtonControl middleButton { get; }

        /// <summary>
        /// Called only on add here; in Unity a mouse also becomes current when it receives input.
        /// </summary>
        internal override void MakeCurrent() => current = this;

        internal override void OnRemoved()
        {
            if (current == this)
                current = null;
        }
    }
}
