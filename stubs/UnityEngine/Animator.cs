// Stand-in for UnityEngine.Animator (a component that plays animation; nothing is animated; parameters are kept).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;

        // The parameters set; nothing plays from them.
        readonly System.Collections.Generic.Dictionary<string, object> m_Parameters = new System.Collections.Generic.Dictionary<string, object>();

        public void SetBool(string name, bool value) => m_Parameters[name] = value;
        public void SetFloat(string name, float value) => m_Parameters[name] = value;

        // The state asked for last; nothing blends, so it is the current state at once.
        public string currentStateName { get; private set; }

        public void CrossFade(string stateName, float normalizedTransitionDuration) => currentStateName = stateName;
    }
}
