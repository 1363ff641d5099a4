/*
 * Bit flags, so PackAsTable can be OR-ed onto the zero Default.
 */
using System;


namespace XLua
{
   [Flags]
   public enum OptimizeFlag
   {
      Default = 0,
      PackAsTable = 1
   }
}
