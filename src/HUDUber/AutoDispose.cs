/*
 * Wraps a reference together with a cleanup callback, so that leaving a using block runs the
 * callback on that value; a null value makes Dispose do nothing.
 */
using System;

namespace HUDUber
{
    public struct AutoDispose<T> : IDisposable where T : class
    {
        private T _value;
        private Action<T> _disposeAction;

        public AutoDispose(T value, Action<T> disposeAction)
        {
            _value = value;
            _disposeAction = disposeAction;
        }

        public void Dispose()
        {
            if (_value != null)
            {
                _disposeAction(_value);
                // Clearing the value stops a second Dispose on this same copy from running the
                // callback again. Copies of the struct keep their own value.
                _value = null;
            }
        }
    }
}
