/*
 * Lets Lua functions stand in for typed .NET delegates. Each __Gen_Delegate_ImpN method pushes its
 * C# arguments onto the Lua stack of the shared environment, calls the referenced Lua function
 * through PCall with a fixed result count, converts at most one result back to a C# value, and
 * then cuts the stack back to its height before the call. GetDelegateByType is the entry point: it
 * compares a requested delegate type against a fixed list and returns a new delegate bound to the
 * matching method on this instance, or null when nothing matches. Delegate types with the same
 * signature share one method. Every method uses the same inherited state: luaEnv (and its L and
 * translator), errorFuncRef and luaReference.
 */
namespace XLua
{
    /// <summary>
    /// Declares no fields of its own. Each call works only with the inherited environment, the
    /// error-handler reference and luaReference, so one instance always calls the same Lua
    /// function, whichever delegate type it is exposed as.
    /// </summary>
    public class DelegateBridge_Wrap : DelegateBridge
    {
        /// <summary>
        /// Passes both arguments unchanged to the base constructor. This class adds no setup of its
        /// own, so anything the methods below read (luaEnv, errorFuncRef, luaReference) must
        /// already be set by the base class.
        /// </summary>
        public DelegateBridge_Wrap(int reference, XLua.LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        /// <summary>
        /// Zero-argument, no-result call shared by System.Action, UnityAction and the other
        /// parameterless void delegates below. Every method in this class follows the same three
        /// steps: prepare, push and PCall, then settop. For example, if the stack top is 3,
        /// pcall_prepare returns 4. Any result is read at errFunc + 1 (5), which is the function's
        /// own slot after the call, and settop(3) returns the stack to its earlier height.
        /// </summary>
        public void __Gen_Delegate_Imp0()
        {
            System.IntPtr L = luaEnv.L;
            // Sets up the call around errorFuncRef and luaReference and returns the stack index of
            // the error handler. That index is the anchor for the later steps: the first result
            // sits one slot above it, and the clean-up cuts to one slot below it.
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            // The argument count (0) must equal the number of values pushed since pcall_prepare.
            // Here nothing is pushed, and no results are requested, so the Lua function's return
            // values are dropped.
            PCall(L, 0, 0, errFunc);
            // Cutting to errFunc - 1 removes the error handler and anything the call left above
            // it. Without this, each delegate call would leave values behind and the shared Lua
            // stack would keep growing.
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;float&gt;. lua_pushnumber takes the float as a double, so the Lua side
        /// sees the widened binary value. For example, 0.1f arrives as 0.100000001490116..., not as
        /// 0.1.
        /// </summary>
        public void __Gen_Delegate_Imp1(float p0)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p0);
            // One pushed value, so nargs is 1. If a push is added or removed, this count must
            // change with it, or the function gets the wrong arguments.
            PCall(L, 1, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;float, float&gt;. Arguments are pushed left to right, so p0 becomes the
        /// Lua function's first parameter and p1 its second.
        /// </summary>
        public void __Gen_Delegate_Imp2(float p0, float p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p0);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;float, float, float, float&gt;. All four floats are widened to Lua
        /// numbers in parameter order, and nargs is 4 to match the four pushes.
        /// </summary>
        public void __Gen_Delegate_Imp3(float p0, float p1, float p2, float p3)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p0);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p1);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p2);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p3);
            PCall(L, 4, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs LuaDynamicScrollList.GetCellByIndex. The int goes over as a Lua integer. The
        /// object goes through PushAny, which picks its Lua form from the value's runtime type. One
        /// result is requested and converted back to DynamicListItem.
        /// </summary>
        public DynamicListItem __Gen_Delegate_Imp4(int p0, object p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.ObjectTranslator translator = luaEnv.translator;
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p0);
            translator.PushAny(L, p1);
            // With nresults = 1, exactly one value ends up at errFunc + 1. If the Lua function
            // returns nothing, Lua fills that slot with nil, and if it returns more, the extra
            // values are dropped.
            PCall(L, 2, 1, errFunc);
            DynamicListItem result;
            // GetObject is asked for a DynamicListItem, and the explicit cast then applies. A null
            // result casts to null, but a non-null object of another type makes the cast throw
            // InvalidCastException.
            result = (DynamicListItem)translator.GetObject(L, errFunc + 1, typeof(DynamicListItem));
            // The result is read before this settop, because settop pops the slot at errFunc + 1.
            // Reading it afterwards would see a value that is no longer part of this call's stack.
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return result;
        }

        /// <summary>
        /// Backs LA_LuaBridge.GetConfigEntryDelegate. It pushes a string and an int and asks for
        /// one result, which comes back as an XLua.LuaTable. The same cast rules as in Imp4 apply:
        /// null passes, any other type throws.
        /// </summary>
        public XLua.LuaTable __Gen_Delegate_Imp5(string p0, int p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.ObjectTranslator translator = luaEnv.translator;
            XLua.LuaDLL.Lua.lua_pushstring(L, p0);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p1);
            PCall(L, 2, 1, errFunc);
            XLua.LuaTable result;
            result = (XLua.LuaTable)translator.GetObject(L, errFunc + 1, typeof(XLua.LuaTable));
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return result;
        }

        /// <summary>
        /// Backs both DoLuaSingletonFuncDelegate and DoLuaLCEventDelegate, which share this
        /// signature. The two strings are fixed leading arguments. Each element of p2 is then
        /// pushed as its own Lua argument, not as one array, so the Lua function receives them as
        /// separate trailing parameters.
        /// </summary>
        public object[] __Gen_Delegate_Imp6(string p0, string p1, object[] p2)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.ObjectTranslator translator = luaEnv.translator;
            XLua.LuaDLL.Lua.lua_pushstring(L, p0);
            XLua.LuaDLL.Lua.lua_pushstring(L, p1);
            // A null p2 adds no arguments, so the call falls back to just the two strings instead
            // of failing on p2.Length.
            if (p2 != null)
            {
                for (int i = 0; i < p2.Length; i++)
                {
                    // Elements are pushed in index order through PushAny, so p2[0] becomes the
                    // third Lua argument. A null element becomes whatever PushAny pushes for null.
                    translator.PushAny(L, p2[i]);
                }
            }
            // nargs must equal the number of values pushed. For example, with p2 = {a, b, c} it is
            // 2 + 3 = 5. With p2 null or empty it is 2.
            PCall(L, 2 + (p2 == null ? 0 : p2.Length), 1, errFunc);
            object[] result;
            // The single result is converted to object[] by the translator. The cast gives null
            // for a null result and throws if GetObject returns some other type.
            result = (object[])translator.GetObject(L, errFunc + 1, typeof(object[]));
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return result;
        }

        /// <summary>
        /// Backs LA_LuaBridge.DoLuaLocatorFuncDelegate. It works like Imp6 but with three fixed
        /// leading arguments: two strings and one object passed through PushAny. The elements of p3
        /// follow as separate trailing arguments.
        /// </summary>
        public object[] __Gen_Delegate_Imp7(string p0, string p1, object p2, object[] p3)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.ObjectTranslator translator = luaEnv.translator;
            XLua.LuaDLL.Lua.lua_pushstring(L, p0);
            XLua.LuaDLL.Lua.lua_pushstring(L, p1);
            translator.PushAny(L, p2);
            if (p3 != null)
            {
                for (int i = 0; i < p3.Length; i++)
                {
                    translator.PushAny(L, p3[i]);
                }
            }
            // The fixed part is 3 because p2 is always pushed, even when null. For example, p3 =
            // {x, y} gives 3 + 2 = 5 arguments, and p3 null gives 3.
            PCall(L, 3 + (p3 == null ? 0 : p3.Length), 1, errFunc);
            object[] result;
            result = (object[])translator.GetObject(L, errFunc + 1, typeof(object[]));
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return result;
        }

        /// <summary>
        /// Backs UIModelRenderManager.GetTransformKeyDelegate. The Transform is pushed as an object
        /// through the translator, followed by two Lua integers. One result is read back as a
        /// string.
        /// </summary>
        public string __Gen_Delegate_Imp8(UnityEngine.Transform p0, int p1, int p2)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            luaEnv.translator.Push(L, p0);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p1);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p2);
            PCall(L, 3, 1, errFunc);
            string result;
            // lua_tostring reads the Lua value as text. A numeric result is turned into a string
            // by Lua's own number formatting rather than being rejected.
            result = XLua.LuaDLL.Lua.lua_tostring(L, errFunc + 1);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return result;
        }

        /// <summary>
        /// Backs UIModelRenderManager.GetCameraMaxOffset. It takes no arguments and requests one
        /// result, which is returned as an int.
        /// </summary>
        public int __Gen_Delegate_Imp9()
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            PCall(L, 0, 1, errFunc);
            int result;
            // xlua_tointeger converts the result slot to an integer. If the Lua function returns
            // nothing, that slot holds the nil padding from nresults = 1.
            result = XLua.LuaDLL.Lua.xlua_tointeger(L, errFunc + 1);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return result;
        }

        /// <summary>
        /// Backs UIModelRenderManager.DeserializationTransformLuaExporterDelegate. Both the
        /// Transform and the TransformLuaExporter are pushed as translated objects, in that order.
        /// Nothing is returned.
        /// </summary>
        public void __Gen_Delegate_Imp10(UnityEngine.Transform p0, TransformLuaExporter p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.ObjectTranslator translator = luaEnv.translator;
            translator.Push(L, p0);
            translator.Push(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;bool&gt;. lua_pushboolean gives Lua a real boolean, so Lua code sees
        /// true or false, not 1 or 0.
        /// </summary>
        public void __Gen_Delegate_Imp11(bool p0)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushboolean(L, p0);
            PCall(L, 1, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Shared by Action&lt;int&gt; and RecoverFunc, whose signatures match. The int is pushed
        /// as a Lua integer.
        /// </summary>
        public void __Gen_Delegate_Imp12(int p0)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p0);
            PCall(L, 1, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;long&gt;. lua_pushint64 keeps all 64 bits. Passing the value through a
        /// double would round anything above 2^53; for example, 9007199254740993 would become
        /// 9007199254740992.
        /// </summary>
        public void __Gen_Delegate_Imp13(long p0)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushint64(L, p0);
            PCall(L, 1, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;string&gt;. The string is pushed as a Lua string in the single argument
        /// slot.
        /// </summary>
        public void __Gen_Delegate_Imp14(string p0)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushstring(L, p0);
            PCall(L, 1, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;double&gt;. The double goes to lua_pushnumber as it is, with no widening
        /// step, unlike the float overloads.
        /// </summary>
        public void __Gen_Delegate_Imp15(double p0)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p0);
            PCall(L, 1, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;int, bool&gt;. It pushes an integer and then a boolean, so nargs is 2.
        /// </summary>
        public void __Gen_Delegate_Imp16(int p0, bool p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p0);
            XLua.LuaDLL.Lua.lua_pushboolean(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;long, bool&gt;. The long keeps full 64-bit precision through
        /// lua_pushint64, followed by a Lua boolean.
        /// </summary>
        public void __Gen_Delegate_Imp17(long p0, bool p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushint64(L, p0);
            XLua.LuaDLL.Lua.lua_pushboolean(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;float, bool&gt;. The float is widened to a Lua number, then the boolean
        /// is pushed.
        /// </summary>
        public void __Gen_Delegate_Imp18(float p0, bool p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p0);
            XLua.LuaDLL.Lua.lua_pushboolean(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;RpcStatus, byte[]&gt;. The status goes through the translator, and the
        /// byte array is pushed as a Lua string.
        /// </summary>
        public void __Gen_Delegate_Imp19(Velrozo.Common.Micro.RpcStatus p0, byte[] p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            luaEnv.translator.Push(L, p0);
            // The byte[] overload of lua_pushstring turns the raw bytes into a Lua string of the
            // same length with no text decoding. Arbitrary binary data, including zero bytes,
            // reaches Lua as it is.
            XLua.LuaDLL.Lua.lua_pushstring(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;RpcStatus, long, long&gt;. The status object is followed by two 64-bit
        /// integers, which makes 3 arguments.
        /// </summary>
        public void __Gen_Delegate_Imp20(Velrozo.Common.Micro.RpcStatus p0, long p1, long p2)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            luaEnv.translator.Push(L, p0);
            XLua.LuaDLL.Lua.lua_pushint64(L, p1);
            XLua.LuaDLL.Lua.lua_pushint64(L, p2);
            PCall(L, 3, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;Transform&gt;. The Transform is pushed as a translated object, and the
        /// call requests no results.
        /// </summary>
        public void __Gen_Delegate_Imp21(UnityEngine.Transform p0)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            luaEnv.translator.Push(L, p0);
            PCall(L, 1, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;Transform, int&gt;. It pushes the translated Transform, then the int as
        /// a Lua integer.
        /// </summary>
        public void __Gen_Delegate_Imp22(UnityEngine.Transform p0, int p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            luaEnv.translator.Push(L, p0);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Shared by Action&lt;int, int&gt;, LoopScrollRectLua.UpdateLoopChildDelegate,
        /// LoopGridLayoutGroup.CreateChildDelegate and LoopGridLayoutGroup.DeleteChildDelegate,
        /// since all four take two ints and return nothing.
        /// </summary>
        public void __Gen_Delegate_Imp23(int p0, int p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p0);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;Transform, Vector2&gt;. The Transform goes through translator.Push. The
        /// Vector2 goes through ValuePusher, which has a dedicated push for that struct.
        /// </summary>
        public void __Gen_Delegate_Imp24(UnityEngine.Transform p0, UnityEngine.Vector2 p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.ObjectTranslator translator = luaEnv.translator;
            translator.Push(L, p0);
            // PushVector2 takes the translator as an argument, so it needs the translator fetched
            // into a local above.
            XLua.ValuePusher.PushVector2(translator, L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Func&lt;double, double, double&gt;. It pushes two numbers, requests one result and
        /// returns it as a double.
        /// </summary>
        public double __Gen_Delegate_Imp25(double p0, double p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p0);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p1);
            PCall(L, 2, 1, errFunc);
            double result;
            // lua_tonumber gives 0 when the result is neither a number nor a string that converts
            // to one. For example, a nil return reads as 0.0.
            result = XLua.LuaDLL.Lua.lua_tonumber(L, errFunc + 1);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return result;
        }

        /// <summary>
        /// Backs Func&lt;bool&gt;. It takes no arguments and requests one result, which is read
        /// back as a boolean.
        /// </summary>
        public bool __Gen_Delegate_Imp26()
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            PCall(L, 0, 1, errFunc);
            bool result;
            // lua_toboolean follows Lua truth rules: only nil and false give false. A Lua return
            // of 0 or "" gives true, and a missing return (nil padding) gives false.
            result = XLua.LuaDLL.Lua.lua_toboolean(L, errFunc + 1);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return result;
        }

        /// <summary>
        /// Backs Func&lt;string, bool&gt;. It pushes the string, then reads the one result with Lua
        /// truth rules, as in Imp26.
        /// </summary>
        public bool __Gen_Delegate_Imp27(string p0)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushstring(L, p0);
            PCall(L, 1, 1, errFunc);
            bool result;
            result = XLua.LuaDLL.Lua.lua_toboolean(L, errFunc + 1);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return result;
        }

        /// <summary>
        /// Backs Action&lt;Vector2&gt;. The single argument is pushed through
        /// ValuePusher.PushVector2 with the environment's translator.
        /// </summary>
        public void __Gen_Delegate_Imp28(UnityEngine.Vector2 p0)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.ValuePusher.PushVector2(luaEnv.translator, L, p0);
            PCall(L, 1, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;Vector3&gt;. The single argument is pushed through
        /// ValuePusher.PushVector3.
        /// </summary>
        public void __Gen_Delegate_Imp29(UnityEngine.Vector3 p0)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.ValuePusher.PushVector3(luaEnv.translator, L, p0);
            PCall(L, 1, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;Vector3, Vector2&gt;. Both structs go through their ValuePusher helpers,
        /// Vector3 first, in parameter order.
        /// </summary>
        public void __Gen_Delegate_Imp30(UnityEngine.Vector3 p0, UnityEngine.Vector2 p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.ObjectTranslator translator = luaEnv.translator;
            XLua.ValuePusher.PushVector3(translator, L, p0);
            XLua.ValuePusher.PushVector2(translator, L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;Vector3, CP_ColliderBase&gt;. The vector uses the struct pusher and the
        /// collider uses translator.Push.
        /// </summary>
        public void __Gen_Delegate_Imp31(UnityEngine.Vector3 p0, Game.Collider.CP_ColliderBase p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.ObjectTranslator translator = luaEnv.translator;
            XLua.ValuePusher.PushVector3(translator, L, p0);
            translator.Push(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;Vector3, CP_ColliderBase, bool&gt;. It is the same as Imp31 plus a
        /// trailing Lua boolean, for 3 arguments.
        /// </summary>
        public void __Gen_Delegate_Imp32(UnityEngine.Vector3 p0, Game.Collider.CP_ColliderBase p1, bool p2)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.ObjectTranslator translator = luaEnv.translator;
            XLua.ValuePusher.PushVector3(translator, L, p0);
            translator.Push(L, p1);
            XLua.LuaDLL.Lua.lua_pushboolean(L, p2);
            PCall(L, 3, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;Vector3, CP_ColliderBase, bool, Vector3&gt;. The two Vector3 arguments
        /// are pushed separately, as the first and fourth Lua arguments.
        /// </summary>
        public void __Gen_Delegate_Imp33(UnityEngine.Vector3 p0, Game.Collider.CP_ColliderBase p1, bool p2, UnityEngine.Vector3 p3)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.ObjectTranslator translator = luaEnv.translator;
            XLua.ValuePusher.PushVector3(translator, L, p0);
            translator.Push(L, p1);
            XLua.LuaDLL.Lua.lua_pushboolean(L, p2);
            XLua.ValuePusher.PushVector3(translator, L, p3);
            PCall(L, 4, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Func&lt;Vector3&gt;. It takes no arguments and requests one result, which the
        /// translator converts into a Vector3 struct.
        /// </summary>
        public UnityEngine.Vector3 __Gen_Delegate_Imp34()
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.ObjectTranslator translator = luaEnv.translator;
            PCall(L, 0, 1, errFunc);
            UnityEngine.Vector3 result;
            // Get writes the converted value into result through the out parameter. The call must
            // come before the settop below, while the result is still on the stack at errFunc + 1.
            translator.Get<UnityEngine.Vector3>(L, errFunc + 1, out result);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return result;
        }

        /// <summary>
        /// Backs Action&lt;Collider&gt;. The Unity Collider is pushed as a translated object.
        /// </summary>
        public void __Gen_Delegate_Imp35(UnityEngine.Collider p0)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            luaEnv.translator.Push(L, p0);
            PCall(L, 1, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;ulong, Transform&gt;. It pushes the unsigned 64-bit value first, then
        /// the Transform.
        /// </summary>
        public void __Gen_Delegate_Imp36(ulong p0, UnityEngine.Transform p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.ObjectTranslator translator = luaEnv.translator;
            // lua_pushuint64 keeps the full unsigned range. For example, 18446744073709551615 does
            // not fit a long and would also lose precision as a double.
            XLua.LuaDLL.Lua.lua_pushuint64(L, p0);
            translator.Push(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;int, ulong&gt;. It pushes the int as a Lua integer and the ulong through
        /// lua_pushuint64.
        /// </summary>
        public void __Gen_Delegate_Imp37(int p0, ulong p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p0);
            XLua.LuaDLL.Lua.lua_pushuint64(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;ulong&gt;. The single unsigned 64-bit argument is pushed with
        /// lua_pushuint64.
        /// </summary>
        public void __Gen_Delegate_Imp38(ulong p0)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushuint64(L, p0);
            PCall(L, 1, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;int, int, bool&gt;. It pushes two Lua integers followed by a boolean.
        /// </summary>
        public void __Gen_Delegate_Imp39(int p0, int p1, bool p2)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p0);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p1);
            XLua.LuaDLL.Lua.lua_pushboolean(L, p2);
            PCall(L, 3, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;bool, Color, float&gt;. The Color struct goes through
        /// ValuePusher.PushColor, between a boolean and a widened float.
        /// </summary>
        public void __Gen_Delegate_Imp40(bool p0, UnityEngine.Color p1, float p2)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.ObjectTranslator translator = luaEnv.translator;
            XLua.LuaDLL.Lua.lua_pushboolean(L, p0);
            XLua.ValuePusher.PushColor(translator, L, p1);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p2);
            PCall(L, 3, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;int, long&gt;. The int uses xlua_pushinteger and the long uses
        /// lua_pushint64, so both keep their exact values.
        /// </summary>
        public void __Gen_Delegate_Imp41(int p0, long p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p0);
            XLua.LuaDLL.Lua.lua_pushint64(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;int?, long?&gt;. Both nullables go through PushAny, which receives them
        /// boxed.
        /// </summary>
        public void __Gen_Delegate_Imp42(System.Nullable<int> p0, System.Nullable<long> p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.ObjectTranslator translator = luaEnv.translator;
            // Boxing a Nullable with no value gives a null reference, and one with a value boxes
            // the plain int. So PushAny sees either null or an int, never a Nullable.
            translator.PushAny(L, p0);
            translator.PushAny(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;string, int, int&gt;. It pushes a string and two Lua integers, in
        /// parameter order.
        /// </summary>
        public void __Gen_Delegate_Imp43(string p0, int p1, int p2)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushstring(L, p0);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p1);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p2);
            PCall(L, 3, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;string, float&gt;. The float is widened to a double Lua number after the
        /// string.
        /// </summary>
        public void __Gen_Delegate_Imp44(string p0, float p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushstring(L, p0);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;int, int, int&gt;. It pushes three Lua integers, so nargs is 3.
        /// </summary>
        public void __Gen_Delegate_Imp45(int p0, int p1, int p2)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p0);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p1);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p2);
            PCall(L, 3, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;int, int, float&gt;. Two integers are followed by a widened float.
        /// </summary>
        public void __Gen_Delegate_Imp46(int p0, int p1, float p2)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p0);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p1);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p2);
            PCall(L, 3, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;int, int, float, int&gt;. The pushes alternate by type but keep
        /// parameter order, so the float is the third Lua argument.
        /// </summary>
        public void __Gen_Delegate_Imp47(int p0, int p1, float p2, int p3)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p0);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p1);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p2);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p3);
            PCall(L, 4, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;float, float, float&gt;. Three floats are widened to Lua numbers.
        /// </summary>
        public void __Gen_Delegate_Imp48(float p0, float p1, float p2)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p0);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p1);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p2);
            PCall(L, 3, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;int, float, float, float&gt;. One Lua integer is followed by three
        /// widened floats.
        /// </summary>
        public void __Gen_Delegate_Imp49(int p0, float p1, float p2, float p3)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p0);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p1);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p2);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p3);
            PCall(L, 4, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;bool, bool, string&gt;. Two booleans are followed by a string.
        /// </summary>
        public void __Gen_Delegate_Imp50(bool p0, bool p1, string p2)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushboolean(L, p0);
            XLua.LuaDLL.Lua.lua_pushboolean(L, p1);
            XLua.LuaDLL.Lua.lua_pushstring(L, p2);
            PCall(L, 3, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;float, float, string, string&gt;. Two numbers are followed by two
        /// strings, which makes 4 arguments.
        /// </summary>
        public void __Gen_Delegate_Imp51(float p0, float p1, string p2, string p3)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p0);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p1);
            XLua.LuaDLL.Lua.lua_pushstring(L, p2);
            XLua.LuaDLL.Lua.lua_pushstring(L, p3);
            PCall(L, 4, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;string, string&gt;. Both strings are pushed in order.
        /// </summary>
        public void __Gen_Delegate_Imp52(string p0, string p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushstring(L, p0);
            XLua.LuaDLL.Lua.lua_pushstring(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;int, byte[]&gt;. The byte array reaches Lua as a binary string, as in
        /// Imp19.
        /// </summary>
        public void __Gen_Delegate_Imp53(int p0, byte[] p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p0);
            XLua.LuaDLL.Lua.lua_pushstring(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;bool, byte[]&gt;. It pushes a boolean, then the bytes as a Lua string.
        /// </summary>
        public void __Gen_Delegate_Imp54(bool p0, byte[] p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushboolean(L, p0);
            XLua.LuaDLL.Lua.lua_pushstring(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;string, byte[]&gt;. Both arguments end up as Lua strings. One comes from
        /// text, the other from raw bytes.
        /// </summary>
        public void __Gen_Delegate_Imp55(string p0, byte[] p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushstring(L, p0);
            XLua.LuaDLL.Lua.lua_pushstring(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;string, long, long&gt;. The string is followed by two full-precision
        /// 64-bit integers.
        /// </summary>
        public void __Gen_Delegate_Imp56(string p0, long p1, long p2)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushstring(L, p0);
            XLua.LuaDLL.Lua.lua_pushint64(L, p1);
            XLua.LuaDLL.Lua.lua_pushint64(L, p2);
            PCall(L, 3, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;long, long, long&gt;. Each long is pushed with lua_pushint64.
        /// </summary>
        public void __Gen_Delegate_Imp57(long p0, long p1, long p2)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushint64(L, p0);
            XLua.LuaDLL.Lua.lua_pushint64(L, p1);
            XLua.LuaDLL.Lua.lua_pushint64(L, p2);
            PCall(L, 3, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;string, int&gt;. It pushes a string, then a Lua integer.
        /// </summary>
        public void __Gen_Delegate_Imp58(string p0, int p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushstring(L, p0);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;string, int, string&gt;. It pushes a string, an integer and a string, in
        /// that order.
        /// </summary>
        public void __Gen_Delegate_Imp59(string p0, int p1, string p2)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushstring(L, p0);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p1);
            XLua.LuaDLL.Lua.lua_pushstring(L, p2);
            PCall(L, 3, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;int, float&gt;. It pushes an integer, then a widened float.
        /// </summary>
        public void __Gen_Delegate_Imp60(int p0, float p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p0);
            XLua.LuaDLL.Lua.lua_pushnumber(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;RD_Gfx, long&gt;. The object goes through the translator, and the long
        /// keeps 64 bits.
        /// </summary>
        public void __Gen_Delegate_Imp61(RD_Gfx p0, long p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            luaEnv.translator.Push(L, p0);
            XLua.LuaDLL.Lua.lua_pushint64(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;UILayoutPlugin&gt;. The argument is pushed as a translated object.
        /// </summary>
        public void __Gen_Delegate_Imp62(UILayoutPlugin p0)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            luaEnv.translator.Push(L, p0);
            PCall(L, 1, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;bool, string&gt;. It pushes a boolean, then a string.
        /// </summary>
        public void __Gen_Delegate_Imp63(bool p0, string p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushboolean(L, p0);
            XLua.LuaDLL.Lua.lua_pushstring(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Every Action&lt;TouchGesture&gt; branch in GetDelegateByType returns a delegate bound to
        /// this method. The gesture is pushed as a translated object.
        /// </summary>
        public void __Gen_Delegate_Imp64(Obf_u.TouchGesture p0)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            luaEnv.translator.Push(L, p0);
            PCall(L, 1, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Func&lt;Vector2, Camera, bool&gt;. The Vector2 goes through its struct pusher and
        /// the Camera through translator.Push. The result follows Lua truth rules.
        /// </summary>
        public bool __Gen_Delegate_Imp65(UnityEngine.Vector2 p0, UnityEngine.Camera p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.ObjectTranslator translator = luaEnv.translator;
            XLua.ValuePusher.PushVector2(translator, L, p0);
            translator.Push(L, p1);
            PCall(L, 2, 1, errFunc);
            bool result;
            result = XLua.LuaDLL.Lua.lua_toboolean(L, errFunc + 1);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return result;
        }

        /// <summary>
        /// Backs Func&lt;long, bool&gt;. It pushes a 64-bit integer and reads the one result as a
        /// Lua truth value.
        /// </summary>
        public bool __Gen_Delegate_Imp66(long p0)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushint64(L, p0);
            PCall(L, 1, 1, errFunc);
            bool result;
            result = XLua.LuaDLL.Lua.lua_toboolean(L, errFunc + 1);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return result;
        }

        /// <summary>
        /// Backs Func&lt;long, int&gt;. It pushes a 64-bit integer and reads the one result with
        /// xlua_tointeger.
        /// </summary>
        public int __Gen_Delegate_Imp67(long p0)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.lua_pushint64(L, p0);
            PCall(L, 1, 1, errFunc);
            int result;
            result = XLua.LuaDLL.Lua.xlua_tointeger(L, errFunc + 1);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return result;
        }

        /// <summary>
        /// Backs RenderFunc. It pushes one int and returns the Lua result as an int.
        /// </summary>
        public int __Gen_Delegate_Imp68(int p0)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p0);
            PCall(L, 1, 1, errFunc);
            int result;
            result = XLua.LuaDLL.Lua.xlua_tointeger(L, errFunc + 1);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return result;
        }

        /// <summary>
        /// Backs LoopGridLayoutGroup.UpdateChildDelegate. It pushes four Lua integers and requests
        /// no results.
        /// </summary>
        public void __Gen_Delegate_Imp69(int p0, int p1, int p2, int p3)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p0);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p1);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p2);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p3);
            PCall(L, 4, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;RD_Gfx, int&gt;. It pushes the translated object, then a Lua integer.
        /// </summary>
        public void __Gen_Delegate_Imp70(RD_Gfx p0, int p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            luaEnv.translator.Push(L, p0);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs IsValidFunc. It takes a char and returns a bool read with Lua truth rules.
        /// </summary>
        public bool __Gen_Delegate_Imp71(char p0)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            // The char converts implicitly to its UTF-16 code as an int, so Lua receives a number,
            // not a one-character string. For example, 'A' arrives as 65.
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p0);
            PCall(L, 1, 1, errFunc);
            bool result;
            result = XLua.LuaDLL.Lua.lua_toboolean(L, errFunc + 1);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return result;
        }

        /// <summary>
        /// Backs UI_TouchEvent.onOneFingerChange. The event data is pushed as a translated object.
        /// </summary>
        public void __Gen_Delegate_Imp72(UI_TouchEvent.UITouchEventData p0)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            luaEnv.translator.Push(L, p0);
            PCall(L, 1, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs UI_TouchEvent.onTwoFingerChange. The two event-data values are pushed in parameter
        /// order.
        /// </summary>
        public void __Gen_Delegate_Imp73(UI_TouchEvent.UITouchEventData p0, UI_TouchEvent.UITouchEventData p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.ObjectTranslator translator = luaEnv.translator;
            translator.Push(L, p0);
            translator.Push(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs DropDownNew.OnDropDownListStateChange. It takes an int and returns the result read
        /// with Lua truth rules.
        /// </summary>
        public bool __Gen_Delegate_Imp74(int p0)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p0);
            PCall(L, 1, 1, errFunc);
            bool result;
            result = XLua.LuaDLL.Lua.lua_toboolean(L, errFunc + 1);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
            return result;
        }

        /// <summary>
        /// Backs Action&lt;VersionNotice&gt;. The notice is pushed as a translated object.
        /// </summary>
        public void __Gen_Delegate_Imp75(DORBENO.VersionNotice p0)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            luaEnv.translator.Push(L, p0);
            PCall(L, 1, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;VersionNotice, int&gt;. It pushes the notice, then a Lua integer.
        /// </summary>
        public void __Gen_Delegate_Imp76(DORBENO.VersionNotice p0, int p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            luaEnv.translator.Push(L, p0);
            XLua.LuaDLL.Lua.xlua_pushinteger(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// The string array and both List&lt;uint&gt; arguments go through translator.Push as whole
        /// objects, so each is one Lua argument. This differs from Imp6 and Imp7, which spread
        /// object[] elements into separate arguments.
        /// </summary>
        public void __Gen_Delegate_Imp77(string[] p0, System.Collections.Generic.List<uint> p1, System.Collections.Generic.List<uint> p2)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.ObjectTranslator translator = luaEnv.translator;
            translator.Push(L, p0);
            translator.Push(L, p1);
            translator.Push(L, p2);
            PCall(L, 3, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs UIModelRenderManager.RefreshUIModelDelegate. It pushes the Transform, then a
        /// boolean.
        /// </summary>
        public void __Gen_Delegate_Imp78(UnityEngine.Transform p0, bool p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            luaEnv.translator.Push(L, p0);
            XLua.LuaDLL.Lua.lua_pushboolean(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs ISDKInterface.GetBindChannelCallback. The channel value is pushed through the
        /// translator.
        /// </summary>
        public void __Gen_Delegate_Imp79(Dependency.SDK.ISDKInterface.MetaAccountBindChannels p0)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            luaEnv.translator.Push(L, p0);
            PCall(L, 1, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Pushes two objects through PushAny, so each one's Lua form depends on its runtime type.
        /// No results are requested.
        /// </summary>
        public void __Gen_Delegate_Imp80(object p0, object p1)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            XLua.ObjectTranslator translator = luaEnv.translator;
            translator.PushAny(L, p0);
            translator.PushAny(L, p1);
            PCall(L, 2, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Backs Action&lt;object&gt;. The single value goes through PushAny.
        /// </summary>
        public void __Gen_Delegate_Imp81(object p0)
        {
            System.IntPtr L = luaEnv.L;
            int errFunc = XLua.LuaDLL.Lua.pcall_prepare(L, errorFuncRef, luaReference);
            luaEnv.translator.PushAny(L, p0);
            PCall(L, 1, 0, errFunc);
            XLua.LuaDLL.Lua.lua_settop(L, errFunc - 1);
        }

        /// <summary>
        /// Returns a new delegate of the requested type, bound to this instance, so the delegate
        /// keeps this bridge alive. The checks run in order and the first exact match wins. typeof
        /// equality does not match derived or closely related types: Action&lt;long&gt; will never
        /// match the Action&lt;int&gt; branch. Any type not listed falls through to null.
        /// </summary>
        public override System.Delegate GetDelegateByType(System.Type type)
        {
            // Seven parameterless void delegate types all bind to Imp0, because a method group
            // converts to any delegate type whose signature matches.
            if (type == typeof(System.Action))
            {
                return new System.Action(__Gen_Delegate_Imp0);
            }

            if (type == typeof(UnityEngine.Events.UnityAction))
            {
                return new UnityEngine.Events.UnityAction(__Gen_Delegate_Imp0);
            }

            if (type == typeof(AfterContentUpdateFunc))
            {
                return new AfterContentUpdateFunc(__Gen_Delegate_Imp0);
            }

            if (type == typeof(OutBoundFunc))
            {
                return new OutBoundFunc(__Gen_Delegate_Imp0);
            }

            if (type == typeof(StopScrollFunc))
            {
                return new StopScrollFunc(__Gen_Delegate_Imp0);
            }

            if (type == typeof(ScrollToBorderDelegate))
            {
                return new ScrollToBorderDelegate(__Gen_Delegate_Imp0);
            }

            if (type == typeof(LoopGridLayoutGroup.ScrollChangeDelegate))
            {
                return new LoopGridLayoutGroup.ScrollChangeDelegate(__Gen_Delegate_Imp0);
            }

            if (type == typeof(System.Action<float>))
            {
                return new System.Action<float>(__Gen_Delegate_Imp1);
            }

            if (type == typeof(System.Action<float, float>))
            {
                return new System.Action<float, float>(__Gen_Delegate_Imp2);
            }

            if (type == typeof(System.Action<float, float, float, float>))
            {
                return new System.Action<float, float, float, float>(__Gen_Delegate_Imp3);
            }

            // The delegate type's parameters (int, object) and return type (DynamicListItem) match
            // Imp4 exactly. Without that match the method-group conversion here would not compile.
            if (type == typeof(LuaDynamicScrollList.GetCellByIndex))
            {
                return new LuaDynamicScrollList.GetCellByIndex(__Gen_Delegate_Imp4);
            }

            if (type == typeof(LA_LuaBridge.GetConfigEntryDelegate))
            {
                return new LA_LuaBridge.GetConfigEntryDelegate(__Gen_Delegate_Imp5);
            }

            // DoLuaSingletonFuncDelegate and DoLuaLCEventDelegate both bind to Imp6. Both
            // therefore spread their object[] argument into separate Lua arguments.
            if (type == typeof(LA_LuaBridge.DoLuaSingletonFuncDelegate))
            {
                return new LA_LuaBridge.DoLuaSingletonFuncDelegate(__Gen_Delegate_Imp6);
            }

            if (type == typeof(LA_LuaBridge.DoLuaLCEventDelegate))
            {
                return new LA_LuaBridge.DoLuaLCEventDelegate(__Gen_Delegate_Imp6);
            }

            if (type == typeof(LA_LuaBridge.DoLuaLocatorFuncDelegate))
            {
                return new LA_LuaBridge.DoLuaLocatorFuncDelegate(__Gen_Delegate_Imp7);
            }

            if (type == typeof(UIModelRenderManager.GetTransformKeyDelegate))
            {
                return new UIModelRenderManager.GetTransformKeyDelegate(__Gen_Delegate_Imp8);
            }

            if (type == typeof(UIModelRenderManager.GetCameraMaxOffset))
            {
                return new UIModelRenderManager.GetCameraMaxOffset(__Gen_Delegate_Imp9);
            }

            if (type == typeof(UIModelRenderManager.DeserializationTransformLuaExporterDelegate))
            {
                return new UIModelRenderManager.DeserializationTransformLuaExporterDelegate(__Gen_Delegate_Imp10);
            }

            if (type == typeof(System.Action<bool>))
            {
                return new System.Action<bool>(__Gen_Delegate_Imp11);
            }

            if (type == typeof(System.Action<int>))
            {
                return new System.Action<int>(__Gen_Delegate_Imp12);
            }

            // RecoverFunc reuses Imp12, so it behaves exactly like Action<int> when called.
            if (type == typeof(RecoverFunc))
            {
                return new RecoverFunc(__Gen_Delegate_Imp12);
            }

            if (type == typeof(System.Action<long>))
            {
                return new System.Action<long>(__Gen_Delegate_Imp13);
            }

            if (type == typeof(System.Action<string>))
            {
                return new System.Action<string>(__Gen_Delegate_Imp14);
            }

            if (type == typeof(System.Action<double>))
            {
                return new System.Action<double>(__Gen_Delegate_Imp15);
            }

            if (type == typeof(System.Action<int, bool>))
            {
                return new System.Action<int, bool>(__Gen_Delegate_Imp16);
            }

            if (type == typeof(System.Action<long, bool>))
            {
                return new System.Action<long, bool>(__Gen_Delegate_Imp17);
            }

            if (type == typeof(System.Action<float, bool>))
            {
                return new System.Action<float, bool>(__Gen_Delegate_Imp18);
            }

            if (type == typeof(System.Action<Velrozo.Common.Micro.RpcStatus, byte[]>))
            {
                return new System.Action<Velrozo.Common.Micro.RpcStatus, byte[]>(__Gen_Delegate_Imp19);
            }

            if (type == typeof(System.Action<Velrozo.Common.Micro.RpcStatus, long, long>))
            {
                return new System.Action<Velrozo.Common.Micro.RpcStatus, long, long>(__Gen_Delegate_Imp20);
            }

            if (type == typeof(System.Action<UnityEngine.Transform>))
            {
                return new System.Action<UnityEngine.Transform>(__Gen_Delegate_Imp21);
            }

            if (type == typeof(System.Action<UnityEngine.Transform, int>))
            {
                return new System.Action<UnityEngine.Transform, int>(__Gen_Delegate_Imp22);
            }

            if (type == typeof(System.Action<int, int>))
            {
                return new System.Action<int, int>(__Gen_Delegate_Imp23);
            }

            // This branch and the two below bind LoopScrollRectLua and LoopGridLayoutGroup child
            // delegates to Imp23, the same method as Action<int, int>.
            if (type == typeof(LoopScrollRectLua.UpdateLoopChildDelegate))
            {
                return new LoopScrollRectLua.UpdateLoopChildDelegate(__Gen_Delegate_Imp23);
            }

            if (type == typeof(LoopGridLayoutGroup.CreateChildDelegate))
            {
                return new LoopGridLayoutGroup.CreateChildDelegate(__Gen_Delegate_Imp23);
            }

            if (type == typeof(LoopGridLayoutGroup.DeleteChildDelegate))
            {
                return new LoopGridLayoutGroup.DeleteChildDelegate(__Gen_Delegate_Imp23);
            }

            if (type == typeof(System.Action<UnityEngine.Transform, UnityEngine.Vector2>))
            {
                return new System.Action<UnityEngine.Transform, UnityEngine.Vector2>(__Gen_Delegate_Imp24);
            }

            if (type == typeof(System.Func<double, double, double>))
            {
                return new System.Func<double, double, double>(__Gen_Delegate_Imp25);
            }

            if (type == typeof(System.Func<bool>))
            {
                return new System.Func<bool>(__Gen_Delegate_Imp26);
            }

            if (type == typeof(System.Func<string, bool>))
            {
                return new System.Func<string, bool>(__Gen_Delegate_Imp27);
            }

            if (type == typeof(System.Action<UnityEngine.Vector2>))
            {
                return new System.Action<UnityEngine.Vector2>(__Gen_Delegate_Imp28);
            }

            if (type == typeof(System.Action<UnityEngine.Vector3>))
            {
                return new System.Action<UnityEngine.Vector3>(__Gen_Delegate_Imp29);
            }

            if (type == typeof(System.Action<UnityEngine.Vector3, UnityEngine.Vector2>))
            {
                return new System.Action<UnityEngine.Vector3, UnityEngine.Vector2>(__Gen_Delegate_Imp30);
            }

            if (type == typeof(System.Action<UnityEngine.Vector3, Game.Collider.CP_ColliderBase>))
            {
                return new System.Action<UnityEngine.Vector3, Game.Collider.CP_ColliderBase>(__Gen_Delegate_Imp31);
            }

            if (type == typeof(System.Action<UnityEngine.Vector3, Game.Collider.CP_ColliderBase, bool>))
            {
                return new System.Action<UnityEngine.Vector3, Game.Collider.CP_ColliderBase, bool>(__Gen_Delegate_Imp32);
            }

            if (type == typeof(System.Action<UnityEngine.Vector3, Game.Collider.CP_ColliderBase, bool, UnityEngine.Vector3>))
            {
                return new System.Action<UnityEngine.Vector3, Game.Collider.CP_ColliderBase, bool, UnityEngine.Vector3>(__Gen_Delegate_Imp33);
            }

            if (type == typeof(System.Func<UnityEngine.Vector3>))
            {
                return new System.Func<UnityEngine.Vector3>(__Gen_Delegate_Imp34);
            }

            if (type == typeof(System.Action<UnityEngine.Collider>))
            {
                return new System.Action<UnityEngine.Collider>(__Gen_Delegate_Imp35);
            }

            if (type == typeof(System.Action<ulong, UnityEngine.Transform>))
            {
                return new System.Action<ulong, UnityEngine.Transform>(__Gen_Delegate_Imp36);
            }

            if (type == typeof(System.Action<int, ulong>))
            {
                return new System.Action<int, ulong>(__Gen_Delegate_Imp37);
            }

            if (type == typeof(System.Action<ulong>))
            {
                return new System.Action<ulong>(__Gen_Delegate_Imp38);
            }

            if (type == typeof(System.Action<int, int, bool>))
            {
                return new System.Action<int, int, bool>(__Gen_Delegate_Imp39);
            }

            if (type == typeof(System.Action<bool, UnityEngine.Color, float>))
            {
                return new System.Action<bool, UnityEngine.Color, float>(__Gen_Delegate_Imp40);
            }

            if (type == typeof(System.Action<int, long>))
            {
                return new System.Action<int, long>(__Gen_Delegate_Imp41);
            }

            // The nullable type arguments must match exactly. Action<int, long> is a separate type
            // and is handled by its own branch above.
            if (type == typeof(System.Action<System.Nullable<int>, System.Nullable<long>>))
            {
                return new System.Action<System.Nullable<int>, System.Nullable<long>>(__Gen_Delegate_Imp42);
            }

            if (type == typeof(System.Action<string, int, int>))
            {
                return new System.Action<string, int, int>(__Gen_Delegate_Imp43);
            }

            if (type == typeof(System.Action<string, float>))
            {
                return new System.Action<string, float>(__Gen_Delegate_Imp44);
            }

            if (type == typeof(System.Action<int, int, int>))
            {
                return new System.Action<int, int, int>(__Gen_Delegate_Imp45);
            }

            if (type == typeof(System.Action<int, int, float>))
            {
                return new System.Action<int, int, float>(__Gen_Delegate_Imp46);
            }

            if (type == typeof(System.Action<int, int, float, int>))
            {
                return new System.Action<int, int, float, int>(__Gen_Delegate_Imp47);
            }

            if (type == typeof(System.Action<float, float, float>))
            {
                return new System.Action<float, float, float>(__Gen_Delegate_Imp48);
            }

            if (type == typeof(System.Action<int, float, float, float>))
            {
                return new System.Action<int, float, float, float>(__Gen_Delegate_Imp49);
            }

            if (type == typeof(System.Action<bool, bool, string>))
            {
                return new System.Action<bool, bool, string>(__Gen_Delegate_Imp50);
            }

            if (type == typeof(System.Action<float, float, string, string>))
            {
                return new System.Action<float, float, string, string>(__Gen_Delegate_Imp51);
            }

            if (type == typeof(System.Action<string, string>))
            {
                return new System.Action<string, string>(__Gen_Delegate_Imp52);
            }

            if (type == typeof(System.Action<int, byte[]>))
            {
                return new System.Action<int, byte[]>(__Gen_Delegate_Imp53);
            }

            if (type == typeof(System.Action<bool, byte[]>))
            {
                return new System.Action<bool, byte[]>(__Gen_Delegate_Imp54);
            }

            if (type == typeof(System.Action<string, byte[]>))
            {
                return new System.Action<string, byte[]>(__Gen_Delegate_Imp55);
            }

            if (type == typeof(System.Action<string, long, long>))
            {
                return new System.Action<string, long, long>(__Gen_Delegate_Imp56);
            }

            if (type == typeof(System.Action<long, long, long>))
            {
                return new System.Action<long, long, long>(__Gen_Delegate_Imp57);
            }

            if (type == typeof(System.Action<string, int>))
            {
                return new System.Action<string, int>(__Gen_Delegate_Imp58);
            }

            if (type == typeof(System.Action<string, int, string>))
            {
                return new System.Action<string, int, string>(__Gen_Delegate_Imp59);
            }

            if (type == typeof(System.Action<int, float>))
            {
                return new System.Action<int, float>(__Gen_Delegate_Imp60);
            }

            if (type == typeof(System.Action<RD_Gfx, long>))
            {
                return new System.Action<RD_Gfx, long>(__Gen_Delegate_Imp61);
            }

            if (type == typeof(System.Action<UILayoutPlugin>))
            {
                return new System.Action<UILayoutPlugin>(__Gen_Delegate_Imp62);
            }

            if (type == typeof(System.Action<bool, string>))
            {
                return new System.Action<bool, string>(__Gen_Delegate_Imp63);
            }

            // These four EasyTouch gesture handler types all take one Obf_u.TouchGesture and share
            // Imp64. EasyTouch's events are all Action<TouchGesture>, so the first branch serves them.
            if (type == typeof(System.Action<Obf_u.TouchGesture>))
            {
                return new System.Action<Obf_u.TouchGesture>(__Gen_Delegate_Imp64);
            }

            if (type == typeof(System.Action<Obf_u.TouchGesture>))
            {
                return new System.Action<Obf_u.TouchGesture>(__Gen_Delegate_Imp64);
            }

            if (type == typeof(System.Action<Obf_u.TouchGesture>))
            {
                return new System.Action<Obf_u.TouchGesture>(__Gen_Delegate_Imp64);
            }

            if (type == typeof(System.Action<Obf_u.TouchGesture>))
            {
                return new System.Action<Obf_u.TouchGesture>(__Gen_Delegate_Imp64);
            }

            if (type == typeof(System.Func<UnityEngine.Vector2, UnityEngine.Camera, bool>))
            {
                return new System.Func<UnityEngine.Vector2, UnityEngine.Camera, bool>(__Gen_Delegate_Imp65);
            }

            if (type == typeof(System.Func<long, bool>))
            {
                return new System.Func<long, bool>(__Gen_Delegate_Imp66);
            }

            if (type == typeof(System.Func<long, int>))
            {
                return new System.Func<long, int>(__Gen_Delegate_Imp67);
            }

            // RenderFunc binds to Imp68, an int-to-int call, so the Lua return value is converted
            // with xlua_tointeger.
            if (type == typeof(RenderFunc))
            {
                return new RenderFunc(__Gen_Delegate_Imp68);
            }

            if (type == typeof(LoopGridLayoutGroup.UpdateChildDelegate))
            {
                return new LoopGridLayoutGroup.UpdateChildDelegate(__Gen_Delegate_Imp69);
            }

            if (type == typeof(System.Action<RD_Gfx, int>))
            {
                return new System.Action<RD_Gfx, int>(__Gen_Delegate_Imp70);
            }

            // IsValidFunc binds to Imp71, which passes its char argument to Lua as a numeric code.
            if (type == typeof(IsValidFunc))
            {
                return new IsValidFunc(__Gen_Delegate_Imp71);
            }

            if (type == typeof(UI_TouchEvent.onOneFingerChange))
            {
                return new UI_TouchEvent.onOneFingerChange(__Gen_Delegate_Imp72);
            }

            if (type == typeof(UI_TouchEvent.onTwoFingerChange))
            {
                return new UI_TouchEvent.onTwoFingerChange(__Gen_Delegate_Imp73);
            }

            // OnDropDownListStateChange binds to Imp74, which takes an int and returns a bool read
            // with Lua truth rules.
            if (type == typeof(DropDownNew.OnDropDownListStateChange))
            {
                return new DropDownNew.OnDropDownListStateChange(__Gen_Delegate_Imp74);
            }

            if (type == typeof(System.Action<DORBENO.VersionNotice>))
            {
                return new System.Action<DORBENO.VersionNotice>(__Gen_Delegate_Imp75);
            }

            if (type == typeof(System.Action<DORBENO.VersionNotice, int>))
            {
                return new System.Action<DORBENO.VersionNotice, int>(__Gen_Delegate_Imp76);
            }

            if (type == typeof(System.Action<string[], System.Collections.Generic.List<uint>, System.Collections.Generic.List<uint>>))
            {
                return new System.Action<string[], System.Collections.Generic.List<uint>, System.Collections.Generic.List<uint>>(__Gen_Delegate_Imp77);
            }

            if (type == typeof(UIModelRenderManager.RefreshUIModelDelegate))
            {
                return new UIModelRenderManager.RefreshUIModelDelegate(__Gen_Delegate_Imp78);
            }

            if (type == typeof(Dependency.SDK.ISDKInterface.GetBindChannelCallback))
            {
                return new Dependency.SDK.ISDKInterface.GetBindChannelCallback(__Gen_Delegate_Imp79);
            }

            // UT_ResourceLoadManager.LoadSceneResAsync takes its callback as an Action<object>.
            if (type == typeof(System.Action<object>))
            {
                return new System.Action<object>(__Gen_Delegate_Imp81);
            }

            // Reached when no branch matches. For an unlisted type the caller gets null, not a
            // delegate.
            return null;
        }
    }
}
