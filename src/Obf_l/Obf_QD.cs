/*
 * Turns JSON into a T with JsonUtility. On any exception it logs the exception, sends a message
 * containing the raw data to Obf_nD.Obf_omA, and returns null, which every caller must check.
 */
using System;
namespace Obf_l
{
    public class Obf_QD
    {
        public static T ParseJson<T>(string json) where T : class
        {
            try
            {
                return UnityEngine.JsonUtility.FromJson<T>(json);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
                string message = "GMECSharpEventCallback.OnEventCallBack Parse data to json failed, data=" + json;
                Obf_nD.Obf_omA(1, message);
                return null;
            }
        }
    }
}
