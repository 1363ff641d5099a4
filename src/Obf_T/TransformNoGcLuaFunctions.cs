/*
 * Exposes Unity transform, RectTransform, camera, input and HUD queries to Lua as global C
 * functions that take and return plain numbers, so Lua scripts can read and write vectors without
 * handling Vector3 or Quaternion objects. The constructor binds each static callback to a global
 * name in the given Lua state. Each callback then fetches the xLua ObjectTranslator for that state
 * and casts stack argument 1, and sometimes later ones, to a Unity object. It then either pushes
 * that object's components as numbers, or builds a vector from numeric arguments and assigns it.
 * Two callbacks, GetTransformPosition and GetWorldPosFromForwardOffset, hand their results to the
 * static sharedValues array instead of the stack, so Lua must first register that array through
 * SetTRSCShareValue. Every callback except SetSharedValueArray and CallGlobalEvent wraps its work
 * in a try block that turns any C# exception into a Lua error.
 */
namespace Obf_T {
    using System;
    using UIAnimation;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using XLua;
    
    
    public class TransformNoGcLuaFunctions {
        
        /// <summary>
        /// Static, so one array serves every Lua state and every instance of this class, and
        /// SetSharedValueArray replaces it on each call. It stays null until Lua calls
        /// SetTRSCShareValue. Until then, GetTransformPosition and GetWorldPosFromForwardOffset hit
        /// a null reference, which their catch blocks report as a Lua error.
        /// </summary>
        private static LuaArrAccess sharedValues;
        
        /// <summary>
        /// Registers every callback as a global in the Lua state L: lua_pushstdcallcfunction pushes
        /// the delegate as a C function with no upvalues, and xlua_setglobal pops it into the named
        /// global. Lua scripts see only these string names, and several differ from the C# method
        /// names (CallCSGlobaEvent, SetTRSCShareValue, GetRDBaseColorNOGC, GetHudNodeRectWHNOGC).
        /// Renaming a C# method is invisible to Lua, while changing a string breaks every script
        /// using the old name. The constructor must run on a state before any script calls these
        /// globals.
        /// </summary>
        public TransformNoGcLuaFunctions(nint L) {
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetTransformPosition), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetTransformPositionNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.SetTransformPosition), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "SetTransformPositionNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetTransformLocalPosition), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetTransformLocalPositionNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.SetTransformLocalPosition), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "SetTransformLocalPositionNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetTransformRotation), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetTransformRotationNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.SetTransformRotation), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "SetTransformRotationNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetTransformForward), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetTransformForwardNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.SetTransformForward), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "SetTransformForwardNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetTransformUp), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetTransformUpNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetTransformRight), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetTransformRightNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetTransformLocalEulerAngles), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetTransformLocalEulerAnglesNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.SetTransformLocalEulerAngles), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "SetTransformLocalEulerAnglesNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetTransformEulerAngles), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetTransformEulerAnglesNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.SetTransformEulerAngles), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "SetTransformEulerAnglesNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetGfxCachedTransPosition), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetGfxCachedTransPositionNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetGfxCachedTransRotation), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetGfxCachedTransRotationNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetGfxCachedTransForward), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetGfxCachedTransFowardNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetGfxCachedTransEuler), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetGfxCachedTransEulerNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetGfxCachedTransLocalEuler), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetGfxCachedTransLocalEulerNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.SetTransformLocalScale), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "SetTransformLocalScaleNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetTransformLocalScale), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetTransformLocalScaleNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.SetRectTransformSizeDelta), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "SetRectTransformSizeDeltaNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetRectTransformSizeDelta), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetRectTransformSizeDeltaNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetRectTransformRectSize), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetRectTransformRectSizeNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.SetRectTransformAnchoredPosition), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "SetRectTransformAnchoredPositionNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetRectTransformAnchoredPosition), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetRectTransformAnchoredPositionNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetRectTransformPivot), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetRectTransformPivotNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.CallGlobalEvent), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "CallCSGlobaEvent");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.SetSharedValueArray), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "SetTRSCShareValue");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetVisibleBaseColor), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetRDBaseColorNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetPointerEventDataPosition), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetPointerEventDataPositionNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.WorldToScreenPoint), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "WorldToScreenPointNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.WorldToScreenPoint), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "WorldToScreenPointNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.WorldToViewportPoint), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "WorldToViewportPointNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.ScreenPointToLocalPointInRectangle), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "ScreenPointToLocalPointInRectangleNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetHudNodeRectSize), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetHudNodeRectWHNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetHudNodeDrawAnchorPos), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetHudNodeDrawAnchorPosNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.TransformPoint), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "TransformPoint");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.InverseTransformPoint), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "InverseTransformPoint");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetForwardBasedLocalOffset), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetForwardBasedLocalOffsetNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetWorldPosFromForwardOffset), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetWorldPosFromForwardOffsetNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.SetUIAnimatorMovementTargetPosition), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "SetUIAnimatorMovementTargetPositionNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.SetUIAnimatorMovementInitialPosition), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "SetUIAnimatorMovementInitialPositionNOGC");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.GetInputMousePosition), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "GetInputMousePosition");
            XLua.LuaDLL.Lua.lua_pushstdcallcfunction(L, new XLua.LuaDLL.lua_CSFunction(TransformNoGcLuaFunctions.WorldPosToUILocalPos), 0);
            XLua.LuaDLL.Lua.xlua_setglobal(L, "WorldPosToUILocalPosNOGC");
        }
        
        ~TransformNoGcLuaFunctions() {
        }
        
        public void Release() {
        }
        
        /// <summary>
        /// Stores the LuaArrAccess object passed as argument 1 in sharedValues and returns no Lua
        /// results. The MonoPInvokeCallback attribute, used on every callback here, lets AOT builds
        /// such as IL2CPP call a static method back from native Lua through the lua_CSFunction
        /// delegate. Because the field is static, a later call from any Lua state replaces the
        /// array set earlier, and position results go only to the newest array.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int SetSharedValueArray(nint L) {
            TransformNoGcLuaFunctions.sharedValues = ((LuaArrAccess)(XLua.ObjectTranslatorPool.Instance.Find(L).GetObject(L, 1)));
            return 0;
        }
        
        /// <summary>
        /// Converts argument 1 with lua_tonumber and casts the double to int, which truncates
        /// toward zero, then dispatches that event id through GlobalEventManager. For example, 7.9
        /// dispatches event 7, and a non-numeric argument reads as 0, so event 0 is dispatched.
        /// Nothing is pushed back to Lua.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int CallGlobalEvent(nint L) {
            GlobalEventManager.DispatchEvent(((int)XLua.LuaDLL.Lua.lua_tonumber(L, 1)));
            return 0;
        }
        
        /// <summary>
        /// Reads the world position of the component's transform and passes x, y and z to Obf_PAD
        /// on the shared array with indices 1, 2 and 3 instead of pushing them. Lua therefore reads
        /// the result from the array it registered with SetTRSCShareValue. Argument 1 may be any
        /// Component, since every Component exposes its GameObject's transform.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetTransformPosition(nint L) {
            // Several failures are caught below: the cast throws if argument 1 is not a Component,
            // a destroyed Unity object throws when its transform is read, and a null sharedValues
            // throws at the first Obf_PAD.
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 position = component.transform.position;
                TransformNoGcLuaFunctions.sharedValues.Obf_PAD(1, (double)position.x);
                TransformNoGcLuaFunctions.sharedValues.Obf_PAD(2, (double)position.y);
                TransformNoGcLuaFunctions.sharedValues.Obf_PAD(3, (double)position.z);
            }
            catch (Exception e) {
                // Raises a Lua error whose message holds the full exception text, stack trace
                // included, so the failure surfaces in the calling Lua code as a catchable error
                // instead of propagating as a C# exception into native code.
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Lua global GetRDBaseColorNOGC: pushes the r, g, b and a channels of the colour returned
        /// by the RD_VisibleBase's GetSelfColor, in that order, and returns 4 so Lua receives four
        /// numbers. The float channels widen to double exactly, so a value such as 0.5 arrives
        /// unchanged.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetVisibleBaseColor(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                RD_VisibleBase visible = ((RD_VisibleBase)(translator.GetObject(L, 1)));
                Color color = visible.GetSelfColor();
                XLua.LuaDLL.Lua.lua_pushnumber(L, color.r);
                XLua.LuaDLL.Lua.lua_pushnumber(L, color.g);
                XLua.LuaDLL.Lua.lua_pushnumber(L, color.b);
                XLua.LuaDLL.Lua.lua_pushnumber(L, color.a);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 4;
        }
        
        /// <summary>
        /// Builds a world position from arguments 2, 3 and 4 and assigns it to the component's
        /// transform. lua_tonumber yields 0 for a missing or non-numeric argument, so calling with
        /// only x and y places the object at z = 0 rather than failing. Each double is narrowed to
        /// float, losing precision beyond about seven significant digits.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int SetTransformPosition(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 value = new UnityEngine.Vector3(((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 2))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 3))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 4))));
                component.transform.position = value;
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Pushes the position relative to the parent as three numbers and returns 3, the count Lua
        /// uses to take them off the stack as results. For an object at the root of the hierarchy
        /// this equals the world position.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetTransformLocalPosition(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 value = component.transform.localPosition;
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.y);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.z);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Same argument layout as SetTransformPosition, but writes localPosition, so the values
        /// are taken in the parent's space. Under a parent scaled by 2, a local x of 1 puts the
        /// object 2 world units from the parent along its x axis.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int SetTransformLocalPosition(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 value = new UnityEngine.Vector3(((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 2))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 3))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 4))));
                component.transform.localPosition = value;
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Pushes localScale x, y and z, the scale relative to the parent rather than the
        /// accumulated scale of the whole hierarchy.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetTransformLocalScale(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 value = component.transform.localScale;
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.y);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.z);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Sets localScale from arguments 2 to 4. A missing argument reads as 0 through
        /// lua_tonumber, which flattens the object along that axis.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int SetTransformLocalScale(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 value = new UnityEngine.Vector3(((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 2))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 3))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 4))));
                component.transform.localScale = value;
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Takes the quaternion as x, y, z, w in arguments 2 to 5, the same order
        /// GetTransformRotation pushes, so a Lua get followed by a set reproduces the rotation. The
        /// numbers go straight into the Quaternion constructor, so the caller supplies a unit
        /// quaternion. The identity rotation is 0, 0, 0, 1, and omitting argument 5 gives w = 0
        /// instead.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int SetTransformRotation(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.GetObject(L, 1)));
                UnityEngine.Quaternion value = new UnityEngine.Quaternion(((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 2))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 3))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 4))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 5))));
                component.transform.rotation = value;
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Pushes the world rotation as four numbers x, y, z, w and returns 4; an unrotated object
        /// yields 0, 0, 0, 1.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetTransformRotation(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.GetObject(L, 1)));
                UnityEngine.Quaternion value = component.transform.rotation;
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.y);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.z);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.w);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 4;
        }
        
        /// <summary>
        /// Lua global GetHudNodeRectWHNOGC: takes a group id and a node id as integers, looks the
        /// node up in the MeshUIManager singleton and pushes the width and height of its m_kRect.
        /// When GetNode returns null the result stays Vector2.zero, so an unknown group or node
        /// gives 0, 0 rather than an error. Lua cannot tell a missing node from a zero-sized one.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetHudNodeRectSize(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                int group = XLua.LuaDLL.Lua.xlua_tointeger(L, 1);
                int node = XLua.LuaDLL.Lua.xlua_tointeger(L, 2);
                UnityEngine.Vector2 size = UnityEngine.Vector2.zero;
                HUDUber.Graphic graphic = HappyEngine.Base.SingletonMonoBehaviour<HUDUber.MeshUIManager>.Instance.GetNode(group, node);
                if ((graphic != null)) {
                    size = graphic.m_kRect.size;
                }
                XLua.LuaDLL.Lua.lua_pushnumber(L, size.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, size.y);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 2;
        }
        
        /// <summary>
        /// Looks up the same group and node pair and pushes the node's m_kDrawAnchorPos multiplied
        /// by its m_kScale, so the anchor comes back already scaled. An unknown node again yields
        /// 0, 0 instead of raising an error.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetHudNodeDrawAnchorPos(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                int group = XLua.LuaDLL.Lua.xlua_tointeger(L, 1);
                int node = XLua.LuaDLL.Lua.xlua_tointeger(L, 2);
                UnityEngine.Vector2 anchor = UnityEngine.Vector2.zero;
                HUDUber.Graphic graphic = HappyEngine.Base.SingletonMonoBehaviour<HUDUber.MeshUIManager>.Instance.GetNode(group, node);
                if ((graphic != null)) {
                    anchor = (graphic.m_kDrawAnchorPos * graphic.m_kScale);
                }
                XLua.LuaDLL.Lua.lua_pushnumber(L, anchor.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, anchor.y);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 2;
        }
        
        /// <summary>
        /// Pushes the transform's world-space right axis, a unit vector; an unrotated object gives
        /// 1, 0, 0.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetTransformRight(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 value = component.transform.right;
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.y);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.z);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Pushes the transform's world-space up axis, a unit vector; an unrotated object gives 0,
        /// 1, 0.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetTransformUp(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 value = component.transform.up;
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.y);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.z);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Pushes the transform's world-space forward axis, a unit vector; an unrotated object
        /// gives 0, 0, 1. GetForwardBasedLocalOffset and GetWorldPosFromForwardOffset project onto
        /// these same right, up and forward axes.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetTransformForward(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 value = component.transform.forward;
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.y);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.z);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Expresses where the target (argument 1) lies relative to the origin (argument 2) along
        /// the origin's own right, up and forward axes, by dotting the world-space difference with
        /// each unit axis. Because the axes have unit length, the result is in world units and
        /// ignores the origin's scale, unlike InverseTransformPoint. Example: an origin at 0, 0, 0
        /// turned 90 degrees about y (forward 1, 0, 0, right 0, 0, -1) and a target at 3, 1, 0 give
        /// right 0, up 1, forward 3.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetForwardBasedLocalOffset(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Component target = ((UnityEngine.Component)(translator.GetObject(L, 1)));
                UnityEngine.Transform origin = ((UnityEngine.Component)(translator.GetObject(L, 2))).transform;
                // Subtracting the origin from the target makes a positive forward component mean
                // the target is in front of the origin, and a negative one mean it is behind.
                UnityEngine.Vector3 offset = (target.transform.position - origin.position);
                XLua.LuaDLL.Lua.lua_pushnumber(L, UnityEngine.Vector3.Dot(offset, origin.right));
                XLua.LuaDLL.Lua.lua_pushnumber(L, UnityEngine.Vector3.Dot(offset, origin.up));
                XLua.LuaDLL.Lua.lua_pushnumber(L, UnityEngine.Vector3.Dot(offset, origin.forward));
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Inverse of GetForwardBasedLocalOffset: starts at the component's world position and
        /// steps along its own unit right, up and forward axes by arguments 2, 3 and 4. With the
        /// origin from that example, offsets 0, 1, 3 land back on 3, 1, 0. Like
        /// GetTransformPosition, it writes the result into the shared array at indices 1 to 3
        /// instead of pushing it, so SetTRSCShareValue must have been called first.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetWorldPosFromForwardOffset(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.GetObject(L, 1)));
                float right = ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 2)));
                float up = ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 3)));
                float forward = ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 4)));
                UnityEngine.Transform transform = component.transform;
                UnityEngine.Vector3 position = ((((transform.position + (transform.right * right)) + (transform.up * up)) + (transform.forward * forward)));
                TransformNoGcLuaFunctions.sharedValues.Obf_PAD(1, (double)position.x);
                TransformNoGcLuaFunctions.sharedValues.Obf_PAD(2, (double)position.y);
                TransformNoGcLuaFunctions.sharedValues.Obf_PAD(3, (double)position.z);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Rotates the transform so its forward axis points along the given world direction. Only
        /// the direction matters, not the length: 0, 0, 5 and 0, 0, 1 give the same rotation.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int SetTransformForward(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 value = new UnityEngine.Vector3(((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 2))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 3))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 4))));
                // A zero vector has no direction to face, so it is logged as an error and the
                // transform is left unchanged. Vector3.Equals compares components exactly, unlike
                // the approximate == operator. Only an exact 0, 0, 0 is rejected, including one
                // produced by three missing arguments, while 0, 0, 0.000001 passes through.
                if (value.Equals(UnityEngine.Vector3.zero)) {
                    HappyEngine.GS_Debug.LogExternal(LogType.Error, " SetForward With Zero Vec3");
                    return 0;
                }
                component.transform.forward = value;
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Pushes the local rotation as Euler angles in degrees. Unity derives them from the stored
        /// quaternion, so they come back in the 0 to 360 range rather than as last set: writing
        /// -30, 0, 0 through SetTransformLocalEulerAngles reads back as 330, 0, 0.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetTransformLocalEulerAngles(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 value = component.transform.localEulerAngles;
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.y);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.z);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Sets the rotation relative to the parent from degrees in arguments 2, 3 and 4. Values
        /// outside 0 to 360 are accepted and wrap, so 370 behaves like 10.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int SetTransformLocalEulerAngles(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 value = new UnityEngine.Vector3(((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 2))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 3))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 4))));
                component.transform.localEulerAngles = value;
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// World-space counterpart of GetTransformLocalEulerAngles, with the same 0 to 360
        /// normalisation; for an object without a parent the two give the same numbers.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetTransformEulerAngles(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 value = component.transform.eulerAngles;
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.y);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.z);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// The GetGfxCachedTrans functions take an RD_Gfx rather than a Component and read from the
        /// Transform its GetCachedTransform returns. This one pushes that transform's world
        /// position. A null result from GetCachedTransform throws on the property read and is
        /// reported as a Lua error.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetGfxCachedTransPosition(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                RD_Gfx gfx = ((RD_Gfx)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 value = gfx.GetCachedTransform().position;
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.y);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.z);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Pushes the cached transform's world forward axis. It is bound to the global
        /// GetGfxCachedTransFowardNOGC, and Lua scripts must call it by exactly that name.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetGfxCachedTransForward(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                RD_Gfx gfx = ((RD_Gfx)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 value = gfx.GetCachedTransform().forward;
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.y);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.z);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Pushes the cached transform's world Euler angles in degrees, normalised to 0 to 360 like
        /// GetTransformEulerAngles.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetGfxCachedTransEuler(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                RD_Gfx gfx = ((RD_Gfx)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 value = gfx.GetCachedTransform().eulerAngles;
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.y);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.z);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Local-space counterpart of GetGfxCachedTransEuler, measured relative to the cached
        /// transform's parent.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetGfxCachedTransLocalEuler(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                RD_Gfx gfx = ((RD_Gfx)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 value = gfx.GetCachedTransform().localEulerAngles;
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.y);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.z);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Pushes the cached transform's world rotation as x, y, z, w and returns 4, the same
        /// layout as GetTransformRotation, so the four numbers can be fed to SetTransformRotation
        /// unchanged.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetGfxCachedTransRotation(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                RD_Gfx gfx = ((RD_Gfx)(translator.GetObject(L, 1)));
                UnityEngine.Quaternion value = gfx.GetCachedTransform().rotation;
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.y);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.z);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.w);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 4;
        }
        
        /// <summary>
        /// Sets the world rotation from degrees. For a child object Unity adjusts localRotation so
        /// the combined result matches, so GetTransformLocalEulerAngles will then differ from the
        /// values passed here.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int SetTransformEulerAngles(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 value = new UnityEngine.Vector3(((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 2))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 3))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 4))));
                component.transform.eulerAngles = value;
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Argument 1 is cast directly to RectTransform, so it must be the RectTransform itself,
        /// not another component on the same object. sizeDelta equals the size only when the
        /// anchors coincide. With anchors stretched across the parent, it is added to the
        /// parent-derived size.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int SetRectTransformSizeDelta(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.RectTransform rectTransform = ((UnityEngine.RectTransform)(translator.GetObject(L, 1)));
                UnityEngine.Vector2 value = new UnityEngine.Vector2(((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 2))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 3))));
                rectTransform.sizeDelta = value;
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 2;
        }
        
        /// <summary>
        /// Pushes sizeDelta as two numbers, which can be negative on a stretched element. Inside an
        /// 800-wide parent with stretched horizontal anchors, a sizeDelta x of -20 means the
        /// element is 780 wide, which is what GetRectTransformRectSize reports.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetRectTransformSizeDelta(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.RectTransform rectTransform = ((UnityEngine.RectTransform)(translator.GetObject(L, 1)));
                UnityEngine.Vector2 value = rectTransform.sizeDelta;
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.y);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 2;
        }
        
        /// <summary>
        /// Pushes the pivot in normalised rect coordinates, where 0, 0 is the bottom-left corner
        /// and 0.5, 0.5 the centre.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetRectTransformPivot(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.RectTransform rectTransform = ((UnityEngine.RectTransform)(translator.GetObject(L, 1)));
                UnityEngine.Vector2 value = rectTransform.pivot;
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.y);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 2;
        }
        
        /// <summary>
        /// Pushes the width and height of the computed rect. It already combines anchors, parent
        /// size and sizeDelta, so it is the actual laid-out size rather than the stored delta.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetRectTransformRectSize(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.RectTransform rectTransform = ((UnityEngine.RectTransform)(translator.GetObject(L, 1)));
                UnityEngine.Vector2 value = rectTransform.rect.size;
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.y);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 2;
        }
        
        /// <summary>
        /// Sets the pivot's offset from the anchor reference point, in the parent's units, from
        /// arguments 2 and 3; a missing argument reads as 0.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int SetRectTransformAnchoredPosition(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.RectTransform rectTransform = ((UnityEngine.RectTransform)(translator.GetObject(L, 1)));
                UnityEngine.Vector2 value = new UnityEngine.Vector2(((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 2))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 3))));
                rectTransform.anchoredPosition = value;
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 2;
        }
        
        /// <summary>
        /// Pushes anchoredPosition x and y. With the anchors and pivot both at 0.5, 0.5, a value of
        /// 0, 0 means the element is centred in its parent.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetRectTransformAnchoredPosition(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.RectTransform rectTransform = ((UnityEngine.RectTransform)(translator.GetObject(L, 1)));
                UnityEngine.Vector2 value = rectTransform.anchoredPosition;
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.y);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 2;
        }
        
        /// <summary>
        /// Pushes the pointer's screen position in pixels, with the origin at the bottom-left of
        /// the screen, from the PointerEventData in argument 1.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetPointerEventDataPosition(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.EventSystems.PointerEventData eventData = ((UnityEngine.EventSystems.PointerEventData)(translator.GetObject(L, 1)));
                UnityEngine.Vector2 value = eventData.position;
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, value.y);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 2;
        }
        
        /// <summary>
        /// Projects the world point in arguments 2 to 4 through the camera in argument 1. It pushes
        /// screen x and y in pixels plus z, the distance in world units in front of the camera. A
        /// negative z means the point is behind the camera, and its x and y do not give a usable
        /// on-screen position.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int WorldToScreenPoint(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Camera camera = ((UnityEngine.Camera)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 worldPoint = new UnityEngine.Vector3(((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 2))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 3))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 4))));
                UnityEngine.Vector3 screenPoint = camera.WorldToScreenPoint(worldPoint);
                XLua.LuaDLL.Lua.lua_pushnumber(L, screenPoint.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, screenPoint.y);
                XLua.LuaDLL.Lua.lua_pushnumber(L, screenPoint.z);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Same inputs as WorldToScreenPoint, but x and y are normalised to the camera's view: 0, 0
        /// at the bottom-left and 1, 1 at the top-right, so a point at the view centre gives 0.5,
        /// 0.5. Values outside 0 to 1 lie off screen, and z is again the depth in world units.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int WorldToViewportPoint(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Camera camera = ((UnityEngine.Camera)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 worldPoint = new UnityEngine.Vector3(((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 2))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 3))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 4))));
                UnityEngine.Vector3 viewportPoint = camera.WorldToViewportPoint(worldPoint);
                XLua.LuaDLL.Lua.lua_pushnumber(L, viewportPoint.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, viewportPoint.y);
                XLua.LuaDLL.Lua.lua_pushnumber(L, viewportPoint.z);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Converts a screen position into the local space of the RectTransform in argument 1.
        /// Arguments 2 to 4 form a Vector3, but the cast to Vector2 drops z, so the third number
        /// has no effect. Argument 5 is the camera that renders the canvas, and is nil for a
        /// screen-space overlay canvas.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int ScreenPointToLocalPointInRectangle(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.RectTransform rectTransform = ((UnityEngine.RectTransform)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 screenPoint = new UnityEngine.Vector3(((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 2))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 3))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 4))));
                UnityEngine.Camera camera = ((UnityEngine.Camera)(translator.GetObject(L, 5)));
                bool hit;
                UnityEngine.Vector2 localPoint;
                hit = UnityEngine.RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, (UnityEngine.Vector2)(screenPoint), camera, out localPoint);
                // Pushes the hit flag first, then the local point. The flag is false when the
                // screen ray cannot meet the rectangle's plane, so Lua should check it before
                // trusting x and y.
                XLua.LuaDLL.Lua.lua_pushboolean(L, hit);
                XLua.LuaDLL.Lua.lua_pushnumber(L, localPoint.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, localPoint.y);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Bound to the global TransformPoint, without the NOGC suffix. Unlike most callbacks, it
        /// reads argument 2 as a Vector3 through the translator's Get, so Lua passes one Vector3
        /// value rather than three numbers. Argument 1 is cast straight to Transform. The mapping
        /// applies position, rotation and scale: a transform at 10, 0, 0 with scale 2 maps local 1,
        /// 0, 0 to world 12, 0, 0.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int TransformPoint(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Transform transform = ((UnityEngine.Transform)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 localPoint;
                translator.Get<UnityEngine.Vector3>(L, 2, out localPoint);
                UnityEngine.Vector3 worldPoint = transform.TransformPoint(localPoint);
                XLua.LuaDLL.Lua.lua_pushnumber(L, worldPoint.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, worldPoint.y);
                XLua.LuaDLL.Lua.lua_pushnumber(L, worldPoint.z);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Reverse of TransformPoint, with the same argument layout, mapping a world point into the
        /// transform's local space. With the same transform, world 12, 0, 0 maps back to 1, 0, 0.
        /// Scale is divided out here, so the result differs from GetForwardBasedLocalOffset
        /// whenever the transform is scaled.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int InverseTransformPoint(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Transform transform = ((UnityEngine.Transform)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 worldPoint;
                translator.Get<UnityEngine.Vector3>(L, 2, out worldPoint);
                UnityEngine.Vector3 localPoint = transform.InverseTransformPoint(worldPoint);
                XLua.LuaDLL.Lua.lua_pushnumber(L, localPoint.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, localPoint.y);
                XLua.LuaDLL.Lua.lua_pushnumber(L, localPoint.z);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Assigns a Vector3 built from arguments 2 to 4 to the UIAnimatorMovement's TargetPosition
        /// and returns 0, so Lua gets no results. Missing numbers become 0 through lua_tonumber.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int SetUIAnimatorMovementTargetPosition(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UIAnimation.UIAnimatorMovement movement = ((UIAnimation.UIAnimatorMovement)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 value = new UnityEngine.Vector3(((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 2))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 3))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 4))));
                movement.TargetPosition = value;
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 0;
        }
        
        /// <summary>
        /// Same layout as the target setter, but writes InitialPosition. Nothing in this code ties
        /// the two setters together, so they can be called in either order.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int SetUIAnimatorMovementInitialPosition(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UIAnimation.UIAnimatorMovement movement = ((UIAnimation.UIAnimatorMovement)(translator.GetObject(L, 1)));
                UnityEngine.Vector3 value = new UnityEngine.Vector3(((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 2))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 3))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 4))));
                movement.InitialPosition = value;
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 0;
        }
        
        /// <summary>
        /// Bound to the global GetInputMousePosition, without the NOGC suffix. It takes no
        /// arguments and pushes the current mouse position in screen pixels, bottom-left origin, as
        /// three numbers.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int GetInputMousePosition(nint L) {
            try {
                XLua.ObjectTranslatorPool.Instance.Find(L);
                XLua.LuaDLL.Lua.lua_pushnumber(L, UnityEngine.Input.mousePosition.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, UnityEngine.Input.mousePosition.y);
                XLua.LuaDLL.Lua.lua_pushnumber(L, UnityEngine.Input.mousePosition.z);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        /// <summary>
        /// Maps a world point seen by one camera onto a UI layer drawn by another. The world camera
        /// (argument 1) turns the point in arguments 4 to 6 into viewport coordinates. The UI
        /// camera (argument 2) turns those back into a position in its own world space, and
        /// uiParent (argument 3) converts that into its local space.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        public static int WorldPosToUILocalPos(nint L) {
            try {
                XLua.ObjectTranslator translator;
                translator = XLua.ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Camera worldCamera = ((UnityEngine.Camera)(translator.GetObject(L, 1)));
                UnityEngine.Camera uiCamera = ((UnityEngine.Camera)(translator.GetObject(L, 2)));
                UnityEngine.Transform uiParent = ((UnityEngine.Transform)(translator.GetObject(L, 3)));
                UnityEngine.Vector3 worldPoint = new UnityEngine.Vector3(((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 4))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 5))), ((float)(XLua.LuaDLL.Lua.lua_tonumber(L, 6))));
                UnityEngine.Vector3 viewportPoint = worldCamera.WorldToViewportPoint(worldPoint);
                // ViewportToWorldPoint reads the viewport z as a distance in front of the UI
                // camera, so the point's depth from the world camera is reused unchanged. A point
                // 10 units in front of the world camera and centred in its view lands 10 units in
                // front of the UI camera, at the centre of that camera's view.
                UnityEngine.Vector3 uiWorldPoint = uiCamera.ViewportToWorldPoint(viewportPoint);
                UnityEngine.Vector3 localPoint = uiParent.InverseTransformPoint(uiWorldPoint);
                XLua.LuaDLL.Lua.lua_pushnumber(L, localPoint.x);
                XLua.LuaDLL.Lua.lua_pushnumber(L, localPoint.y);
                XLua.LuaDLL.Lua.lua_pushnumber(L, localPoint.z);
            }
            catch (Exception e) {
                return XLua.LuaDLL.Lua.luaL_error(L, ("c# exception:" + e));
            }
            return 3;
        }
    }
}
