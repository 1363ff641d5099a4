// Stand-in for UnityEngine.InputSystem.InputActionMap: a named list of actions enabled together.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public sealed class InputActionMap : IEnumerable<InputAction>, IDisposable
    {
        internal readonly List<InputAction> m_Actions = new List<InputAction>();

        public InputActionMap(string name = null) => this.name = name;

        public string name { get; }
        public InputActionAsset asset { get; internal set; }
        public IReadOnlyList<InputAction> actions => m_Actions;
        public bool enabled => m_Actions.Any(a => a.enabled);

        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            // Only names match here; Unity's FindAction also accepts an action id or a
            // "map/action" path.
            InputAction action = m_Actions.FirstOrDefault(a => string.Equals(a.name, actionNameOrId, StringComparison.OrdinalIgnoreCase));
            if (action == null && throwIfNotFound)
                throw new ArgumentException($"No action '{actionNameOrId}' in map '{name}'");
            return action;
        }

        public void Enable() => m_Actions.ForEach(a => a.Enable());

        public void Disable() => m_Actions.ForEach(a => a.Disable());

        public void Dispose() => Disable();

        // A disabled copy of the map with its actions and bindings.
        public InputActionMap Clone()
        {
            var clone = new InputActionMap(name);
            foreach (InputAction action in m_Actions)
            {
                InputAction copy = clone.AddAction(action.name, action.type, interactions: action.interactions);
                copy.m_Bindings.AddRange(action.m_Bindings);
            }
            return clone;
        }

        public IEnumerator<InputAction> GetEnumerator() => m_Actions.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
