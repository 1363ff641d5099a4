/*
 * Builds a message string from a return value and a crash type.
 */
using UnityEngine;

namespace CrashHandling
{
   public delegate string CrashMessageFormatter<T>(T ret, T crashType);
}
