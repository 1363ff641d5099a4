// Stand-in for UnityEngine.InputSystem.InputBinding: a control path, or a composite and its named parts;
// the path an override puts in its place; an id, new for each binding added.
using System;

namespace UnityEngine.InputSystem
{
    public struct InputBinding
    {
        public Guid id { get; set; }
        public string name { get; set; }
        public string path { get; set; }
        public string overridePath { get; set; }
        public string effectivePath => overridePath ?? path;
        public bool isComposite { get; set; }
        public bool isPartOfComposite { get; set; }
    }
}
