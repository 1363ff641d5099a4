// Stand-in for UnityEngine.Animator (a component that plays animation; nothing is animated).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;

        // The state asked for last; nothing blends, so it is the current state at once.
        public string currentStateName { get; private set; }

        public void CrossFade(string stateName, float normalizedTransitionDuration) => currentStateName = stateName;
    }
}
