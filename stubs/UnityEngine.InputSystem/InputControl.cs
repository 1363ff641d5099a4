// Stand-in for UnityEngine.InputSystem.InputControl: a named control on a device, found by its path.
namespace UnityEngine.InputSystem
{
    public abstract class InputControl
    {
        public string name { get; }
        public InputDevice device { get; internal set; }
        public string path => "/" + device.name + "/" + name;

        protected InputControl(string name) => this.name = name;

        // "<Keyboard>/a", "/Keyboard/a" and "keyboard/A" name the same control.
        internal static string Normalize(string bindingPath) => bindingPath?.Replace("<", "").Replace(">", "").TrimStart('/').ToLowerInvariant();

        internal bool Matches(string normalizedPath) => normalizedPath == (device.name + "/" + name).ToLowerInvariant()
            || normalizedPath == (device.GetType().Name + "/" + name).ToLowerInvariant();
    }

    public abstract class InputControl<TValue> : InputControl where TValue : struct
    {
        protected InputControl(string name) : base(name) { }

        public TValue value { get; internal set; }

        public TValue ReadValue() => value;
    }
}
