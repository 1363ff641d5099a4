/*
 * Accepts indexed, float, int, bool and vector parameter values and ignores them all: every method
 * is empty and no state is kept.
 */
using UnityEngine;

namespace ParameterStubs
{
    public class NullParameterSetter
    {
        public void SetValue(int index, int value)
        {
        }

        public void SetFloat(string name, float value)
        {
        }

        public void SetInt(string name, int value)
        {
        }

        public void SetBool(string name, bool value)
        {
        }

        public void SetVector(string name, Vector3 value)
        {
        }

        public NullParameterSetter()
        {
        }
    }
}
