/*
 * An exception for array index errors, with helpers that format or throw its message from a flag,
 * a number and an index.
 */
using UnityEngine;
using System;
public class LuaArrIndexError : Exception
{
    public LuaArrIndexError(string message)
        : base(message)
    {
    }

    public static string GetErrorMessage(bool notPtrAllZero, int number, uint index)
    {
        if (notPtrAllZero)
        {
            return string.Format("ptr is null");
        }
        else
        {
            return string.Format("index error {0} {1}", number, index);
        }
    }


    /// <summary>
    /// Returns when the flag is true and otherwise throws; for example, number 3 and index 7 give
    /// "index error 3 7".
    /// </summary>
    public static void CheckIndex(bool notAllPtrZero, int number, uint index)
    {
        if (notAllPtrZero) return;
        throw new LuaArrIndexError(string.Format("index error {0} {1}", number, index));
    }

}
