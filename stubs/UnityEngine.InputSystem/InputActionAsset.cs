// Stand-in for UnityEngine.InputSystem.InputActionAsset: the action maps of an .inputactions asset.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class InputActionAsset : ScriptableObject
    {
        internal readonly List<InputActionMap> m_Maps = new List<InputActionMap>();

        public IReadOnlyList<InputActionMap> actionMaps => m_Maps;

        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            // Matches by name only; Unity's FindActionMap also accepts a map id.
            InputActionMap map = m_Maps.FirstOrDefault(m => string.Equals(m.name, nameOrId, StringComparison.OrdinalIgnoreCase));
            if (map == null && throwIfNotFound)
                throw new ArgumentException($"No action map '{nameOrId}' in asset '{name}'");
            return map;
        }

        public void Enable() => m_Maps.ForEach(m => m.Enable());

        public void Disable() => m_Maps.ForEach(m => m.Disable());
    }
}
