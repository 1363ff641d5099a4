/*
 * Formats a return value and a crash type, both of type T, into a string.
 */
using UnityEngine;

namespace CrashHandling
{
   public delegate string CrashTypeFormatter<T>(T ret, T crashType);
}
