/*
 * Callback that receives a single value of type T.
 */
using UnityEngine;

namespace CrashHandling
{
   public delegate void ResultCallback<T>(T ret);
}
