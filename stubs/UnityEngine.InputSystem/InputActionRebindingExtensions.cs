// Stand-in for UnityEngine.InputSystem.InputActionRebindingExtensions: an asset's binding overrides
// saved as and loaded from JSON ({"bindings":[{"action":"Map/Action","id":...,"path":...}]}), matched
// by action and binding id.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public static class InputActionRebindingExtensions
    {
        [Serializable]
        class BindingOverrideJson
        {
            public string action;
            public string id;
            public string path;
            /// <summary>
            /// Override interactions and processors are written empty and never read back, so only
            /// the path override round-trips, where Unity's JSON carries all three.
            /// </summary>
            public string interactions = "";
            public string processors = "";
        }

        [Serializable]
        class BindingOverrideListJson
        {
            public List<BindingOverrideJson> bindings = new List<BindingOverrideJson>();
        }

        public static string SaveBindingOverridesAsJson(this InputActionAsset asset)
        {
            var list = new BindingOverrideListJson();
            foreach (InputActionMap map in asset.actionMaps)
                foreach (InputAction action in map.actions)
                    foreach (InputBinding binding in action.bindings)
                        if (binding.overridePath != null)
                            list.bindings.Add(new BindingOverrideJson { action = map.name + "/" + action.name, id = binding.id.ToString(), path = binding.overridePath });
            return JsonUtility.ToJson(list);
        }

        public static void LoadBindingOverridesFromJson(this InputActionAsset asset, string json, bool removeExisting = true)
        {
            foreach (InputActionMap map in asset.actionMaps)
                foreach (InputAction action in map.actions)
                    for (int i = 0; i < action.m_Bindings.Count && removeExisting; i++)
                        action.m_Bindings[i] = WithOverride(action.m_Bindings[i], null);
            foreach (BindingOverrideJson entry in JsonUtility.FromJson<BindingOverrideListJson>(json)?.bindings ?? new List<BindingOverrideJson>())
            {
                int slash = entry.action?.LastIndexOf('/') ?? -1;
                // The action is looked up by map and action name only, and entries that match
                // nothing are skipped.
                InputAction action = slash < 0 ? null : asset.FindActionMap(entry.action.Substring(0, slash))?.FindAction(entry.action.Substring(slash + 1));
                if (action == null || !Guid.TryParse(entry.id, out Guid id))
                    continue;
                int index = action.m_Bindings.FindIndex(b => b.id == id);
                if (index >= 0)
                    action.m_Bindings[index] = WithOverride(action.m_Bindings[index], entry.path);
            }
        }

        static InputBinding WithOverride(InputBinding binding, string path)
        {
            binding.overridePath = path;
            return binding;
        }
    }
}
