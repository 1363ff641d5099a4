// Stand-in for the in-house engine's key display mapping asset (HappyEngine.InputSystem): the text shown
// for a control path, from the asset's entries.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HappyEngine.InputSystem
{
    public class KeyDisplayMappingAsset : ScriptableObject
    {
        [Serializable]
        public class Entry
        {
            public string path;
            public string displayName;
        }

        public List<Entry> entries = new List<Entry>();

        // The entry whose path names the same control ("<Keyboard>/a", "/Keyboard/a"), or null.
        public string GetDisplayName(string controlPath)
        {
            string key = Normalize(controlPath);
            return entries.Find(e => Normalize(e.path) == key)?.displayName;
        }

        static string Normalize(string path) => path?.Replace("<", "").Replace(">", "").TrimStart('/').ToLowerInvariant();
    }
}
