/*
 * Timer that is started with a float, ticked, queried for elapsed time and stopped.
 */
using System;

namespace Timing
{
   internal interface ITimerBridge
   {
      void Start(Single paramFloat);

      Boolean IsRunning { get; }

      Single Elapsed { get; }

      Boolean Tick();

      void Stop();
   }
}
