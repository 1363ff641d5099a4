// Stand-in for UnityEngine.InputSystem.InputSystem: the attached devices (none until the host or a test
// adds one) and the state events that press or release their controls; a state change reaches the
// enabled actions at once.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public static class InputSystem
    {
        static readonly List<InputDevice> s_Devices = new List<InputDevice>();
        internal static readonly List<InputAction> s_EnabledActions = new List<InputAction>();

        public static IReadOnlyList<InputDevice> devices => s_Devices;

        public static TDevice AddDevice<TDevice>(string name = null) where TDevice : InputDevice, new()
        {
            var device = new TDevice();
            string baseName = name ?? typeof(TDevice).Name;
            device.name = baseName;
            for (int i = 1; s_Devices.Any(d => d.name == device.name); i++)
                device.name = baseName + i;
            s_Devices.Add(device);
            device.MakeCurrent();
            return device;
        }

        // The device's controls stop reaching actions, so an action it held is cancelled.
        public static void RemoveDevice(InputDevice device)
        {
            if (!s_Devices.Remove(device))
                return;
            device.OnRemoved();
            UpdateActions();
        }

        // A button control is pressed by a value of 0.5 or more (or true) and released below that.
        public static void QueueDeltaStateEvent<TDelta>(InputControl control, TDelta delta, double time = -1) where TDelta : struct
        {
            if (control is ButtonControl button)
                button.SetPressed(System.Convert.ToDouble(delta) >= 0.5);
        }

        internal static void OnControlChanged(ButtonControl control) => UpdateActions();

        static void UpdateActions()
        {
            foreach (InputAction action in s_EnabledActions.ToArray())
                action.Evaluate();
        }

        internal static bool IsPressed(string bindingPath)
        {
            string path = InputControl.Normalize(bindingPath);
            return !string.IsNullOrEmpty(path) && s_Devices.Any(d => d.m_Controls.Any(c => c is ButtonControl b && b.isPressed && c.Matches(path)));
        }
    }
}
