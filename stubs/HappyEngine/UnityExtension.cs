// Stand-in for the in-house engine's Transform helpers (HappyEngine.UnityExtension): a depth-first search of the descendants by name.
using UnityEngine;

namespace HappyEngine
{
    public static class UnityExtension
    {
        public static Transform FindChildRecursive(this Transform parent, string name)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (child.name == name)
                    return child;
                Transform found = FindChildRecursive(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
