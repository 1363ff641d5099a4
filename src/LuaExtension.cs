/*
 * Extension helpers on XLua's LuaEnv that call Lua functions by name, require scripts and read
 * dotted global paths, logging and returning null or a default value on failure. SafeDoString
 * resolves a script table and hands it to the table form of SafeCall, which runs one of that
 * table's functions.
 */
using System;
using HappyEngine;
using HappyEngine.Base;
using UnityEngine;

public static class LuaExtension
{
		public static object[] DoString(this XLua.LuaEnv pLua, string kScriptText, string kChunkName = "chunk", XLua.LuaTable kScriptEnv = null)
		{
            // Only logs the script text as an error; nothing is executed, and callers get null.
            GS_Debug.LogError("DoString在非Editor下已禁用：" + kScriptText);
			return null;
		}

		/// <summary>
		/// kScriptText names the table and kChunkName names the function inside it. With
		/// bCallByMain, the table is the global of that name; otherwise it is the first value
		/// returned by require(kScriptText).
		/// </summary>
		public static object[] SafeDoString(this XLua.LuaEnv pLua, string kScriptText, string kChunkName, bool bCallByMain = true
			, bool bKeepRet = true , params object[] kParams)
		{
			XLua.LuaTable pEnv = null;

			if (bCallByMain)
			{
				pEnv = pLua.Global.Get<XLua.LuaTable>(kScriptText);
				if (pEnv == null)
				{
					GS_Debug.LogError("LuaManager: can not find global table: " + kScriptText);
					return null;
				}
			}
			else
			{
				var pNameSpace = pLua.RequireScriptInLua(kScriptText);
				pEnv = pNameSpace != null && pNameSpace.Length > 0 ? pNameSpace[0] as XLua.LuaTable : null;
				if (pEnv == null)
				{
					GS_Debug.LogError("LuaManager: require did not return a LuaTable: " + kScriptText);
					return null;
				}
			}

			return SafeCall(pLua, pEnv, bKeepRet, kChunkName, kParams);
		}

		public static object[] SafeCall(this XLua.LuaEnv pLua, string kFuncName, params object[] kParams)
		{
			// The function reference is disposed when the using block ends.
			using (XLua.LuaFunction pFunc = pLua.Global.Get<XLua.LuaFunction>(kFuncName))
			{
				if (pFunc == null)
				{
					GS_Debug.LogError("LuaManager: can not find global function: " + kFuncName);
					return null;
				}
				return pFunc.Call(PackParams(kParams));
			}
		}

        public static T SafeGet<T>(this XLua.LuaEnv pLua, string kName)
        {
            if (pLua == null)
            {
                return default(T);
            }

            // Walks a dotted path from the globals, so "a.b.c" reads Global.a, then .b, then .c. A
            // non-table along the way, or a final value that is not a T, gives default(T).
            string[] kSplitedName = kName.Split('.');
            object pObj = pLua.Global;
            foreach (var name in kSplitedName)
            {
                var pEnvTable = pObj as XLua.LuaTable;

                if (pEnvTable != null)
                {
                    pObj = pEnvTable.Get<object>(name);
                }
                else
                {
                    return default(T);
                }
            }

            T pReturnType;
            if (pObj is T)
                pReturnType = (T)pObj;
            else
                return default(T);
            return pReturnType;
        }

        public static object[] RequireScriptInLua(this XLua.LuaEnv pLua, string kScriptPath)
        {
            using (XLua.LuaFunction pFunc = pLua.Global.Get<XLua.LuaFunction>("require"))
            {
                if (pFunc == null)
                {
                    GS_Debug.LogError("LuaManager: require function not found in global");
                    return null;
                }
                return pFunc.Call(kScriptPath);
            }
        }


		public static object[] SafeCall(XLua.LuaEnv pLua, XLua.LuaTable pScriptTable, bool bKeepRet, string kFuncName, object[] kParams)
		{
            kParams = PackParams(kParams);
			if (pLua == null)
			{
				GS_Debug.LogError("LuaEnv is null");
				return null;
			}
			if (pScriptTable == null)
			{
				return null;
			}
			if (string.IsNullOrEmpty(kFuncName))
			{
				GS_Debug.LogError("LuaManager: kFuncName is null or empty");
				return null;
			}
			using (XLua.LuaFunction pFunc = pScriptTable.Get<XLua.LuaFunction>(kFuncName))
			{
				if (pFunc == null)
				{
					GS_Debug.LogError("LuaManager: can not find function: " + kFuncName);
					return null;
				}
				// When bKeepRet is true, the arguments are passed as given. When it is false, the
				// table is prepended as self, so arguments (5) become (table, 5), the same as
				// table:f(5).
				if (bKeepRet)
				{
					return pFunc.Call(kParams);
				}
				else
				{
					object[] ret = new object[kParams.Length + 1];
					ret[0] = pScriptTable;
					Array.Copy(kParams, 0, ret, 1, kParams.Length);
					return pFunc.Call(ret);
				}
			}
		}

        public static object[] PackParams(object[] kParams)
        {
            // Both a null array and a single null argument become no arguments, as with
            // SafeCall("f", null).
            if (kParams == null || (kParams.Length == 1 && kParams[0] == null))
            {
                return Array.Empty<object>();
            }
            return kParams;
        }
}
