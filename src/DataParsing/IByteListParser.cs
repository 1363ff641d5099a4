/*
 * Parses a byte array and hands back string entries through GetEntries.
 */
using System;
using System.Collections.Generic;

namespace DataParsing
{
   public interface IByteListParser
   {
      void Parse(Byte[] paramArrayOfByte);

      List<String> GetEntries();
   }
}
