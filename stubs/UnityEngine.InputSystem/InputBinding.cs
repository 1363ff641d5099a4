// Stand-in for UnityEngine.InputSystem.InputBinding: a control path, or a composite and its named parts.
namespace UnityEngine.InputSystem
{
    public struct InputBinding
    {
        public string name { get; set; }
        public string path { get; set; }
        public string overridePath { get; set; }
        public string effectivePath => overridePath ?? path;
        public bool isComposite { get; set; }
        public bool isPartOfComposite { get; set; }
    }
}
