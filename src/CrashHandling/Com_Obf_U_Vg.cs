/*
 * Callback that receives a return value, a crash type and a result, all of one type T.
 */
using UnityEngine;

namespace CrashHandling
{
   public delegate void CrashResultHandler<T>(T ret, T crashType, T result);
}
