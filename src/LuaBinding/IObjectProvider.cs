/*
 * Exposes one read-only object through its Target property.
 */
using System;

namespace LuaBinding
{
   public interface IObjectProvider
   {
      Object Target { get; }
   }
}
