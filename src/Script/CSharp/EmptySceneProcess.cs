/*
 * Declares an empty MonoBehaviour component with no members of its own.
 */
using UnityEngine;

namespace Script.CSharp
{
    public class EmptySceneProcess : MonoBehaviour
    {
    }
}
