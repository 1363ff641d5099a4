// Stand-in for UnityEngine.AudioListener: a marker component (no audio is heard).
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
    }
}
