/*
 * Defines an exception type whose constructors are internal, so only this assembly creates it,
 * though any code can catch it.
 */
using System;

namespace Obf_U
{
    public class CrashSightException : Exception
    {
        internal CrashSightException() : base() { }
        internal CrashSightException(String message) : base(message) { }
        internal CrashSightException(String message, Exception innerException) : base(message, innerException) { }
    }
}
