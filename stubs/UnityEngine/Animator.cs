// Stand-in for UnityEngine.Animator (a component that plays animation; nothing is animated).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
    }
}
