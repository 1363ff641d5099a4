// Stand-in for UnityEngine.InputSystem.InputDevice: a device and its controls.
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public class InputDevice
    {
        internal readonly List<InputControl> m_Controls = new List<InputControl>();

        public string name { get; internal set; }

        protected T Add<T>(T control) where T : InputControl
        {
            control.device = this;
            m_Controls.Add(control);
            return control;
        }

        internal virtual void OnControlChanged(ButtonControl control) => InputSystem.OnControlChanged(control);

        internal virtual void MakeCurrent() { }

        internal virtual void OnRemoved() { }
    }
}
