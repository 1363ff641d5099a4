// Stand-in for UnityEngine.InputSystem.Keyboard: a key control per Key (named as the input system names
// them: "a", "1", "leftShift"), the combined shift/ctrl/alt keys and anyKey; current is null until a
// keyboard is added.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public class Keyboard : InputDevice
    {
        readonly KeyControl[] m_Keys;

        public static Keyboard current { get; private set; }

        public Keyboard()
        {
            m_Keys = Enum.GetValues(typeof(Key)).Cast<Key>().Where(k => k != Key.None)
                .Select(k => Add(new KeyControl(k, ControlName(k)))).ToArray();
            anyKey = Add(new ButtonControl("anyKey"));
            shiftKey = Add(new ButtonControl("shift"));
            ctrlKey = Add(new ButtonControl("ctrl"));
            altKey = Add(new ButtonControl("alt"));
        }

        static string ControlName(Key key)
        {
            string name = key.ToString();
            if (name.StartsWith("Digit"))
                return name.Substring(5);
            return name.StartsWith("OEM") ? name.ToLowerInvariant() : char.ToLowerInvariant(name[0]) + name.Substring(1);
        }

        public KeyControl this[Key key] => key > Key.None && (int)key <= m_Keys.Length ? m_Keys[(int)key - 1] : throw new ArgumentOutOfRangeException(nameof(key));

        public IReadOnlyList<KeyControl> allKeys => m_Keys;
        public ButtonControl anyKey { get; }
        public ButtonControl shiftKey { get; }
        public ButtonControl ctrlKey { get; }
        public ButtonControl altKey { get; }

        // The combined keys follow their left and right keys, anyKey follows all keys.
        internal override void OnControlChanged(ButtonControl control)
        {
            base.OnControlChanged(control);
            if (!(control is KeyControl))
                return;
            shiftKey.SetPressed(this[Key.LeftShift].isPressed || this[Key.RightShift].isPressed);
            ctrlKey.SetPressed(this[Key.LeftCtrl].isPressed || this[Key.RightCtrl].isPressed);
            altKey.SetPressed(this[Key.LeftAlt].isPressed || this[Key.RightAlt].isPressed);
            anyKey.SetPressed(m_Keys.Any(k => k.isPressed));
        }

        /// <summary>
        /// Called here only when the keyboard is added; in Unity a keyboard also becomes current
        /// when it receives input, so here the latest keyboard added stays current.
        /// </summary>
        internal override void MakeCurrent() => current = this;

        internal override void OnRemoved()
        {
            if (current == this)
                current = null;
        }
    }
}
