namespace Obf_T {
    using Obf_R;
    using System;
    using UIAnimation;
    using UIAnimation.Helpers;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using XLua;
    
    
    /// <summary>
    /// Exposes Transform, RectTransform, camera, input and overlay-node values to Lua as plain
    /// numbers, so scripts never receive boxed Vector3, Quaternion or Color objects. Every entry
    /// point is static because it is handed to Lua as a native callback.
    /// </summary>
    public class TransformNoGcLuaFunctions {
        
        private static LuaArrAccess sharedValues;
        
        /// <summary>
        /// Each pair of calls registers one static function under a global name. Lua scripts look
        /// these functions up by the exact string, including its spelling and the NOGC suffix.
        /// Renaming a string here silently breaks every script that uses the old name.
        /// </summary>
        public TransformNoGcLuaFunctions(nint L) {
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetTransformPosition), 0);
            Obf_TF.Obf_sbC(L, "GetTransformPositionNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.SetTransformPosition), 0);
            Obf_TF.Obf_sbC(L, "SetTransformPositionNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetTransformLocalPosition), 0);
            Obf_TF.Obf_sbC(L, "GetTransformLocalPositionNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.SetTransformLocalPosition), 0);
            Obf_TF.Obf_sbC(L, "SetTransformLocalPositionNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetTransformRotation), 0);
            Obf_TF.Obf_sbC(L, "GetTransformRotationNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.SetTransformRotation), 0);
            Obf_TF.Obf_sbC(L, "SetTransformRotationNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetTransformForward), 0);
            Obf_TF.Obf_sbC(L, "GetTransformForwardNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.SetTransformForward), 0);
            Obf_TF.Obf_sbC(L, "SetTransformForwardNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetTransformUp), 0);
            Obf_TF.Obf_sbC(L, "GetTransformUpNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetTransformRight), 0);
            Obf_TF.Obf_sbC(L, "GetTransformRightNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetTransformLocalEulerAngles), 0);
            Obf_TF.Obf_sbC(L, "GetTransformLocalEulerAnglesNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.SetTransformLocalEulerAngles), 0);
            Obf_TF.Obf_sbC(L, "SetTransformLocalEulerAnglesNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetTransformEulerAngles), 0);
            Obf_TF.Obf_sbC(L, "GetTransformEulerAnglesNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.SetTransformEulerAngles), 0);
            Obf_TF.Obf_sbC(L, "SetTransformEulerAnglesNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetGfxCachedTransPosition), 0);
            Obf_TF.Obf_sbC(L, "GetGfxCachedTransPositionNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetGfxCachedTransRotation), 0);
            Obf_TF.Obf_sbC(L, "GetGfxCachedTransRotationNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetGfxCachedTransForward), 0);
            // The registered name reads "Foward". Scripts call it by this spelling, not by the C#
            // method name.
            Obf_TF.Obf_sbC(L, "GetGfxCachedTransFowardNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetGfxCachedTransEuler), 0);
            Obf_TF.Obf_sbC(L, "GetGfxCachedTransEulerNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetGfxCachedTransLocalEuler), 0);
            Obf_TF.Obf_sbC(L, "GetGfxCachedTransLocalEulerNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.SetTransformLocalScale), 0);
            Obf_TF.Obf_sbC(L, "SetTransformLocalScaleNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetTransformLocalScale), 0);
            Obf_TF.Obf_sbC(L, "GetTransformLocalScaleNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.SetRectTransformSizeDelta), 0);
            Obf_TF.Obf_sbC(L, "SetRectTransformSizeDeltaNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetRectTransformSizeDelta), 0);
            Obf_TF.Obf_sbC(L, "GetRectTransformSizeDeltaNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetRectTransformRectSize), 0);
            Obf_TF.Obf_sbC(L, "GetRectTransformRectSizeNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.SetRectTransformAnchoredPosition), 0);
            Obf_TF.Obf_sbC(L, "SetRectTransformAnchoredPositionNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetRectTransformAnchoredPosition), 0);
            Obf_TF.Obf_sbC(L, "GetRectTransformAnchoredPositionNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetRectTransformPivot), 0);
            Obf_TF.Obf_sbC(L, "GetRectTransformPivotNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.CallGlobalEvent), 0);
            // Registered as "CallCSGlobaEvent". Scripts depend on this exact spelling.
            Obf_TF.Obf_sbC(L, "CallCSGlobaEvent");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.SetSharedValueArray), 0);
            // Scripts must call SetTRSCShareValue before any function that writes to sharedValues.
            // Until then sharedValues is null, and those functions fail inside their catch block.
            Obf_TF.Obf_sbC(L, "SetTRSCShareValue");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetVisibleBaseColor), 0);
            Obf_TF.Obf_sbC(L, "GetRDBaseColorNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetPointerEventDataPosition), 0);
            Obf_TF.Obf_sbC(L, "GetPointerEventDataPositionNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.WorldToScreenPoint), 0);
            Obf_TF.Obf_sbC(L, "WorldToScreenPointNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.WorldToScreenPoint), 0);
            Obf_TF.Obf_sbC(L, "WorldToScreenPointNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.WorldToViewportPoint), 0);
            Obf_TF.Obf_sbC(L, "WorldToViewportPointNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.ScreenPointToLocalPointInRectangle), 0);
            Obf_TF.Obf_sbC(L, "ScreenPointToLocalPointInRectangleNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetHudNodeRectSize), 0);
            Obf_TF.Obf_sbC(L, "GetHudNodeRectWHNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetHudNodeDrawAnchorPos), 0);
            Obf_TF.Obf_sbC(L, "GetHudNodeDrawAnchorPosNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.TransformPoint), 0);
            Obf_TF.Obf_sbC(L, "TransformPoint");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.InverseTransformPoint), 0);
            Obf_TF.Obf_sbC(L, "InverseTransformPoint");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetForwardBasedLocalOffset), 0);
            Obf_TF.Obf_sbC(L, "GetForwardBasedLocalOffsetNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetWorldPosFromForwardOffset), 0);
            Obf_TF.Obf_sbC(L, "GetWorldPosFromForwardOffsetNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.SetUIAnimatorMovementTargetPosition), 0);
            Obf_TF.Obf_sbC(L, "SetUIAnimatorMovementTargetPositionNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.SetUIAnimatorMovementInitialPosition), 0);
            Obf_TF.Obf_sbC(L, "SetUIAnimatorMovementInitialPositionNOGC");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.GetInputMousePosition), 0);
            Obf_TF.Obf_sbC(L, "GetInputMousePosition");
            Obf_TF.Obf_IBC(L, new Obf_SF(TransformNoGcLuaFunctions.WorldPosToUILocalPos), 0);
            Obf_TF.Obf_sbC(L, "WorldPosToUILocalPosNOGC");
        }
        
        ~TransformNoGcLuaFunctions() {
        }
        
        public void Release() {
        }
        
        /// <summary>
        /// The attribute marks this as a callback that native code invokes. Ahead-of-time builds
        /// need it on every function registered in the constructor.
        /// </summary>
        [MonoPInvokeCallback(typeof(Obf_SF))]
        private static int SetSharedValueArray(nint L) {
            // Keeps the array object passed as argument 1 for the life of the process. A later
            // call replaces it, and every function that writes to sharedValues then writes into
            // the new array.
            TransformNoGcLuaFunctions.sharedValues = ((LuaArrAccess)(Obf_R.Obf_Yf.Obf_a.Obf_hwA(L).Obf_hVA(L, 1)));
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        private static int CallGlobalEvent(nint L) {
            // The Lua number is cast to int, which truncates toward zero: 3.7 dispatches event 3.
            // No other arguments are passed to the dispatcher.
            GlobalEventManager.DispatchEvent(((int)Obf_TF.Obf_kBC(L, 1)));
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetTransformPosition(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector3 position = component.transform.position;
                // The position goes into slots 1 to 3 of the shared array instead of being
                // returned as three Lua values. The script reads the array after the call. Each
                // call overwrites the previous result, so the script must copy the values before
                // calling again.
                TransformNoGcLuaFunctions.sharedValues.Obf_PAD(1, (double)position.x);
                TransformNoGcLuaFunctions.sharedValues.Obf_PAD(2, (double)position.y);
                TransformNoGcLuaFunctions.sharedValues.Obf_PAD(3, (double)position.z);
            }
            catch (Exception e) {
                // Every function reports a C# exception back to Lua with the full exception text.
                // This covers a wrong argument type, a destroyed object or a null sharedValues.
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetVisibleBaseColor(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                RD_VisibleBase visible = ((RD_VisibleBase)(translator.Obf_hVA(L, 1)));
                // The script receives four numbers in the order r, g, b, a.
                Color color = visible.GetSelfColor();
                Obf_TF.Obf_OBC(L, color.r);
                Obf_TF.Obf_OBC(L, color.g);
                Obf_TF.Obf_OBC(L, color.b);
                Obf_TF.Obf_OBC(L, color.a);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 4;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int SetTransformPosition(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.Obf_hVA(L, 1)));
                // Lua numbers are doubles and are narrowed to float here, so values beyond float
                // precision are rounded.
                UnityEngine.Vector3 value = new UnityEngine.Vector3(((float)(Obf_TF.Obf_kBC(L, 2))), ((float)(Obf_TF.Obf_kBC(L, 3))), ((float)(Obf_TF.Obf_kBC(L, 4))));
                component.transform.position = value;
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetTransformLocalPosition(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector3 value = component.transform.localPosition;
                Obf_TF.Obf_OBC(L, value.x);
                Obf_TF.Obf_OBC(L, value.y);
                Obf_TF.Obf_OBC(L, value.z);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int SetTransformLocalPosition(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector3 value = new UnityEngine.Vector3(((float)(Obf_TF.Obf_kBC(L, 2))), ((float)(Obf_TF.Obf_kBC(L, 3))), ((float)(Obf_TF.Obf_kBC(L, 4))));
                component.transform.localPosition = value;
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetTransformLocalScale(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector3 value = component.transform.localScale;
                Obf_TF.Obf_OBC(L, value.x);
                Obf_TF.Obf_OBC(L, value.y);
                Obf_TF.Obf_OBC(L, value.z);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int SetTransformLocalScale(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector3 value = new UnityEngine.Vector3(((float)(Obf_TF.Obf_kBC(L, 2))), ((float)(Obf_TF.Obf_kBC(L, 3))), ((float)(Obf_TF.Obf_kBC(L, 4))));
                component.transform.localScale = value;
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int SetTransformRotation(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.Obf_hVA(L, 1)));
                // Arguments 2 to 5 are taken as x, y, z, w, the same order GetTransformRotation
                // returns. This code does not normalize the quaternion before assigning it.
                UnityEngine.Quaternion value = new UnityEngine.Quaternion(((float)(Obf_TF.Obf_kBC(L, 2))), ((float)(Obf_TF.Obf_kBC(L, 3))), ((float)(Obf_TF.Obf_kBC(L, 4))), ((float)(Obf_TF.Obf_kBC(L, 5))));
                component.transform.rotation = value;
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetTransformRotation(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.Obf_hVA(L, 1)));
                UnityEngine.Quaternion value = component.transform.rotation;
                // The order is x, y, z, w, with w last, matching Unity's Quaternion fields.
                Obf_TF.Obf_OBC(L, value.x);
                Obf_TF.Obf_OBC(L, value.y);
                Obf_TF.Obf_OBC(L, value.z);
                Obf_TF.Obf_OBC(L, value.w);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 4;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetHudNodeRectSize(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                // The group and node ids arrive as integers from arguments 1 and 2 and select an
                // overlay node from the MeshUIManager singleton.
                int group = Obf_TF.Obf_KBC(L, 1);
                int node = Obf_TF.Obf_KBC(L, 2);
                // A missing node gives (0, 0) rather than an error. Scripts cannot tell a missing
                // node apart from an empty one.
                UnityEngine.Vector2 size = UnityEngine.Vector2.zero;
                HUDUber.Graphic graphic = HappyEngine.Base.SingletonMonoBehaviour<HUDUber.MeshUIManager>.Instance.GetNode(group, node);
                if ((graphic != null)) {
                    size = graphic.m_kRect.size;
                }
                Obf_TF.Obf_OBC(L, size.x);
                Obf_TF.Obf_OBC(L, size.y);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 2;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetHudNodeDrawAnchorPos(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                int group = Obf_TF.Obf_KBC(L, 1);
                int node = Obf_TF.Obf_KBC(L, 2);
                // Stays (0, 0) when no node matches the group and node ids.
                UnityEngine.Vector2 anchor = UnityEngine.Vector2.zero;
                HUDUber.Graphic graphic = HappyEngine.Base.SingletonMonoBehaviour<HUDUber.MeshUIManager>.Instance.GetNode(group, node);
                if ((graphic != null)) {
                    // The draw anchor is returned already multiplied by the node's m_kScale. For
                    // example, an anchor of (10, 20) with a scale of 2 yields (20, 40).
                    anchor = (graphic.m_kDrawAnchorPos * graphic.m_kScale);
                }
                Obf_TF.Obf_OBC(L, anchor.x);
                Obf_TF.Obf_OBC(L, anchor.y);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 2;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetTransformRight(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector3 value = component.transform.right;
                Obf_TF.Obf_OBC(L, value.x);
                Obf_TF.Obf_OBC(L, value.y);
                Obf_TF.Obf_OBC(L, value.z);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetTransformUp(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector3 value = component.transform.up;
                Obf_TF.Obf_OBC(L, value.x);
                Obf_TF.Obf_OBC(L, value.y);
                Obf_TF.Obf_OBC(L, value.z);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetTransformForward(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector3 value = component.transform.forward;
                Obf_TF.Obf_OBC(L, value.x);
                Obf_TF.Obf_OBC(L, value.y);
                Obf_TF.Obf_OBC(L, value.z);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetForwardBasedLocalOffset(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.Component target = ((UnityEngine.Component)(translator.Obf_hVA(L, 1)));
                // Argument 2 supplies the reference frame. Argument 1 is the object whose position
                // is measured.
                UnityEngine.Transform origin = ((UnityEngine.Component)(translator.Obf_hVA(L, 2))).transform;
                // The world-space offset is projected onto the origin's right, up and forward
                // axes. This ignores the origin's scale, unlike InverseTransformPoint. Example:
                // origin at (0, 0, 0) with no rotation and target at (4, 1, -2) returns 4, 1, -2.
                // With origin scale 2, InverseTransformPoint would give 2, 0.5, -1 instead.
                UnityEngine.Vector3 offset = (target.transform.position - origin.position);
                Obf_TF.Obf_OBC(L, UnityEngine.Vector3.Dot(offset, origin.right));
                Obf_TF.Obf_OBC(L, UnityEngine.Vector3.Dot(offset, origin.up));
                Obf_TF.Obf_OBC(L, UnityEngine.Vector3.Dot(offset, origin.forward));
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetWorldPosFromForwardOffset(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.Obf_hVA(L, 1)));
                // Arguments 2 to 4 are distances along the object's own right, up and forward
                // axes. They are not world axes.
                float right = ((float)(Obf_TF.Obf_kBC(L, 2)));
                float up = ((float)(Obf_TF.Obf_kBC(L, 3)));
                float forward = ((float)(Obf_TF.Obf_kBC(L, 4)));
                UnityEngine.Transform transform = component.transform;
                // This is the inverse of GetForwardBasedLocalOffset. Example: an object at (1, 2,
                // 3) with no rotation, offsets right 2, up 0 and forward 5, gives (3, 2, 8). The
                // result goes to the shared array, not the Lua stack.
                UnityEngine.Vector3 position = ((((transform.position + (transform.right * right)) + (transform.up * up)) + (transform.forward * forward)));
                TransformNoGcLuaFunctions.sharedValues.Obf_PAD(1, (double)position.x);
                TransformNoGcLuaFunctions.sharedValues.Obf_PAD(2, (double)position.y);
                TransformNoGcLuaFunctions.sharedValues.Obf_PAD(3, (double)position.z);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int SetTransformForward(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector3 value = new UnityEngine.Vector3(((float)(Obf_TF.Obf_kBC(L, 2))), ((float)(Obf_TF.Obf_kBC(L, 3))), ((float)(Obf_TF.Obf_kBC(L, 4))));
                // Unity cannot derive a rotation from a zero direction. This case is logged and
                // the transform is left unchanged.
                if (value.Equals(UnityEngine.Vector3.zero)) {
                    HappyEngine.GS_Debug.LogExternal(LogType.Error, " SetForward With Zero Vec3");
                    return 0;
                }
                component.transform.forward = value;
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetTransformLocalEulerAngles(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.Obf_hVA(L, 1)));
                // Unity returns these angles in the range 0 to 360. A rotation set as -10 reads
                // back as 350.
                UnityEngine.Vector3 value = component.transform.localEulerAngles;
                Obf_TF.Obf_OBC(L, value.x);
                Obf_TF.Obf_OBC(L, value.y);
                Obf_TF.Obf_OBC(L, value.z);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int SetTransformLocalEulerAngles(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector3 value = new UnityEngine.Vector3(((float)(Obf_TF.Obf_kBC(L, 2))), ((float)(Obf_TF.Obf_kBC(L, 3))), ((float)(Obf_TF.Obf_kBC(L, 4))));
                component.transform.localEulerAngles = value;
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetTransformEulerAngles(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector3 value = component.transform.eulerAngles;
                Obf_TF.Obf_OBC(L, value.x);
                Obf_TF.Obf_OBC(L, value.y);
                Obf_TF.Obf_OBC(L, value.z);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetGfxCachedTransPosition(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                RD_Gfx gfx = ((RD_Gfx)(translator.Obf_hVA(L, 1)));
                // Reads from the transform that the RD_Gfx object returns through
                // GetCachedTransform, not from a transform found on argument 1 itself.
                UnityEngine.Vector3 value = gfx.GetCachedTransform().position;
                Obf_TF.Obf_OBC(L, value.x);
                Obf_TF.Obf_OBC(L, value.y);
                Obf_TF.Obf_OBC(L, value.z);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetGfxCachedTransForward(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                RD_Gfx gfx = ((RD_Gfx)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector3 value = gfx.GetCachedTransform().forward;
                Obf_TF.Obf_OBC(L, value.x);
                Obf_TF.Obf_OBC(L, value.y);
                Obf_TF.Obf_OBC(L, value.z);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetGfxCachedTransEuler(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                RD_Gfx gfx = ((RD_Gfx)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector3 value = gfx.GetCachedTransform().eulerAngles;
                Obf_TF.Obf_OBC(L, value.x);
                Obf_TF.Obf_OBC(L, value.y);
                Obf_TF.Obf_OBC(L, value.z);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetGfxCachedTransLocalEuler(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                RD_Gfx gfx = ((RD_Gfx)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector3 value = gfx.GetCachedTransform().localEulerAngles;
                Obf_TF.Obf_OBC(L, value.x);
                Obf_TF.Obf_OBC(L, value.y);
                Obf_TF.Obf_OBC(L, value.z);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetGfxCachedTransRotation(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                RD_Gfx gfx = ((RD_Gfx)(translator.Obf_hVA(L, 1)));
                UnityEngine.Quaternion value = gfx.GetCachedTransform().rotation;
                Obf_TF.Obf_OBC(L, value.x);
                Obf_TF.Obf_OBC(L, value.y);
                Obf_TF.Obf_OBC(L, value.z);
                Obf_TF.Obf_OBC(L, value.w);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 4;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int SetTransformEulerAngles(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.Component component = ((UnityEngine.Component)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector3 value = new UnityEngine.Vector3(((float)(Obf_TF.Obf_kBC(L, 2))), ((float)(Obf_TF.Obf_kBC(L, 3))), ((float)(Obf_TF.Obf_kBC(L, 4))));
                component.transform.eulerAngles = value;
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int SetRectTransformSizeDelta(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                // Argument 1 must already be a RectTransform. A plain Component or a GameObject
                // fails the cast and reaches the catch block.
                UnityEngine.RectTransform rectTransform = ((UnityEngine.RectTransform)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector2 value = new UnityEngine.Vector2(((float)(Obf_TF.Obf_kBC(L, 2))), ((float)(Obf_TF.Obf_kBC(L, 3))));
                // sizeDelta is measured relative to the anchors. It equals the on-screen size only
                // when the anchors coincide.
                rectTransform.sizeDelta = value;
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 2;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetRectTransformSizeDelta(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.RectTransform rectTransform = ((UnityEngine.RectTransform)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector2 value = rectTransform.sizeDelta;
                Obf_TF.Obf_OBC(L, value.x);
                Obf_TF.Obf_OBC(L, value.y);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 2;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetRectTransformPivot(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.RectTransform rectTransform = ((UnityEngine.RectTransform)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector2 value = rectTransform.pivot;
                Obf_TF.Obf_OBC(L, value.x);
                Obf_TF.Obf_OBC(L, value.y);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 2;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetRectTransformRectSize(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.RectTransform rectTransform = ((UnityEngine.RectTransform)(translator.Obf_hVA(L, 1)));
                // Returns rect.size, the resolved size after anchors are applied. With stretched
                // anchors this differs from sizeDelta. For example, a parent 800 wide with
                // full-stretch anchors and a sizeDelta.x of -20 gives a width of 780.
                UnityEngine.Vector2 value = rectTransform.rect.size;
                Obf_TF.Obf_OBC(L, value.x);
                Obf_TF.Obf_OBC(L, value.y);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 2;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int SetRectTransformAnchoredPosition(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.RectTransform rectTransform = ((UnityEngine.RectTransform)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector2 value = new UnityEngine.Vector2(((float)(Obf_TF.Obf_kBC(L, 2))), ((float)(Obf_TF.Obf_kBC(L, 3))));
                rectTransform.anchoredPosition = value;
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 2;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetRectTransformAnchoredPosition(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.RectTransform rectTransform = ((UnityEngine.RectTransform)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector2 value = rectTransform.anchoredPosition;
                Obf_TF.Obf_OBC(L, value.x);
                Obf_TF.Obf_OBC(L, value.y);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 2;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetPointerEventDataPosition(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.EventSystems.PointerEventData eventData = ((UnityEngine.EventSystems.PointerEventData)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector2 value = eventData.position;
                Obf_TF.Obf_OBC(L, value.x);
                Obf_TF.Obf_OBC(L, value.y);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 2;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int WorldToScreenPoint(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.Camera camera = ((UnityEngine.Camera)(translator.Obf_hVA(L, 1)));
                // The world point arrives as three separate numbers in arguments 2 to 4, so no
                // Vector3 crosses into Lua.
                UnityEngine.Vector3 worldPoint = new UnityEngine.Vector3(((float)(Obf_TF.Obf_kBC(L, 2))), ((float)(Obf_TF.Obf_kBC(L, 3))), ((float)(Obf_TF.Obf_kBC(L, 4))));
                UnityEngine.Vector3 screenPoint = camera.WorldToScreenPoint(worldPoint);
                Obf_TF.Obf_OBC(L, screenPoint.x);
                Obf_TF.Obf_OBC(L, screenPoint.y);
                // z is the distance in front of the camera in world units. A negative z means the
                // point is behind the camera, and then x and y should not be used for placement.
                Obf_TF.Obf_OBC(L, screenPoint.z);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int WorldToViewportPoint(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.Camera camera = ((UnityEngine.Camera)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector3 worldPoint = new UnityEngine.Vector3(((float)(Obf_TF.Obf_kBC(L, 2))), ((float)(Obf_TF.Obf_kBC(L, 3))), ((float)(Obf_TF.Obf_kBC(L, 4))));
                UnityEngine.Vector3 viewportPoint = camera.WorldToViewportPoint(worldPoint);
                Obf_TF.Obf_OBC(L, viewportPoint.x);
                Obf_TF.Obf_OBC(L, viewportPoint.y);
                // x and y run from 0 to 1 across the visible area. z is the depth, as in
                // WorldToScreenPoint.
                Obf_TF.Obf_OBC(L, viewportPoint.z);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int ScreenPointToLocalPointInRectangle(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.RectTransform rectTransform = ((UnityEngine.RectTransform)(translator.Obf_hVA(L, 1)));
                // Three numbers are read, but only x and y reach the conversion. The cast to
                // Vector2 drops z.
                UnityEngine.Vector3 screenPoint = new UnityEngine.Vector3(((float)(Obf_TF.Obf_kBC(L, 2))), ((float)(Obf_TF.Obf_kBC(L, 3))), ((float)(Obf_TF.Obf_kBC(L, 4))));
                // Argument 5 may be nil for a screen-space overlay canvas, which Unity accepts as
                // "no camera".
                UnityEngine.Camera camera = ((UnityEngine.Camera)(translator.Obf_hVA(L, 5)));
                bool hit;
                UnityEngine.Vector2 localPoint;
                hit = UnityEngine.RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, (UnityEngine.Vector2)(screenPoint), camera, out localPoint);
                // Three values are returned: a hit flag first, then the local x and y. Scripts
                // should check the flag before using the point.
                Obf_TF.Obf_pBC(L, hit);
                Obf_TF.Obf_OBC(L, localPoint.x);
                Obf_TF.Obf_OBC(L, localPoint.y);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int TransformPoint(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                // Unlike most functions here, argument 1 must be a Transform itself, not any
                // Component.
                UnityEngine.Transform transform = ((UnityEngine.Transform)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector3 localPoint;
                // Here the point is read as a single Vector3 argument. The setters above instead
                // take three separate numbers.
                translator.Obf_yvA<UnityEngine.Vector3>(L, 2, out localPoint);
                UnityEngine.Vector3 worldPoint = transform.TransformPoint(localPoint);
                Obf_TF.Obf_OBC(L, worldPoint.x);
                Obf_TF.Obf_OBC(L, worldPoint.y);
                Obf_TF.Obf_OBC(L, worldPoint.z);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int InverseTransformPoint(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UnityEngine.Transform transform = ((UnityEngine.Transform)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector3 worldPoint;
                translator.Obf_yvA<UnityEngine.Vector3>(L, 2, out worldPoint);
                UnityEngine.Vector3 localPoint = transform.InverseTransformPoint(worldPoint);
                Obf_TF.Obf_OBC(L, localPoint.x);
                Obf_TF.Obf_OBC(L, localPoint.y);
                Obf_TF.Obf_OBC(L, localPoint.z);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int SetUIAnimatorMovementTargetPosition(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                // Returns no values to Lua. The new target takes effect on the animator's next use
                // of TargetPosition.
                UIAnimation.UIAnimatorMovement movement = ((UIAnimation.UIAnimatorMovement)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector3 value = new UnityEngine.Vector3(((float)(Obf_TF.Obf_kBC(L, 2))), ((float)(Obf_TF.Obf_kBC(L, 3))), ((float)(Obf_TF.Obf_kBC(L, 4))));
                movement.TargetPosition = value;
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int SetUIAnimatorMovementInitialPosition(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                UIAnimation.UIAnimatorMovement movement = ((UIAnimation.UIAnimatorMovement)(translator.Obf_hVA(L, 1)));
                UnityEngine.Vector3 value = new UnityEngine.Vector3(((float)(Obf_TF.Obf_kBC(L, 2))), ((float)(Obf_TF.Obf_kBC(L, 3))), ((float)(Obf_TF.Obf_kBC(L, 4))));
                movement.InitialPosition = value;
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int GetInputMousePosition(nint L) {
            try {
                // The return value is not used. This function reads only global input state.
                Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                // Unity reports the mouse position in screen pixels from the bottom-left corner. z
                // is always 0 in Unity.
                Obf_TF.Obf_OBC(L, UnityEngine.Input.mousePosition.x);
                Obf_TF.Obf_OBC(L, UnityEngine.Input.mousePosition.y);
                Obf_TF.Obf_OBC(L, UnityEngine.Input.mousePosition.z);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
        
        [MonoPInvokeCallback(typeof(Obf_SF))]
        public static int WorldPosToUILocalPos(nint L) {
            try {
                Obf_R.Obf_sf translator;
                translator = Obf_R.Obf_Yf.Obf_a.Obf_hwA(L);
                // Takes two cameras: the one that renders the world point, and the one that
                // renders the UI. They can differ in projection and placement.
                UnityEngine.Camera worldCamera = ((UnityEngine.Camera)(translator.Obf_hVA(L, 1)));
                UnityEngine.Camera uiCamera = ((UnityEngine.Camera)(translator.Obf_hVA(L, 2)));
                UnityEngine.Transform uiParent = ((UnityEngine.Transform)(translator.Obf_hVA(L, 3)));
                UnityEngine.Vector3 worldPoint = new UnityEngine.Vector3(((float)(Obf_TF.Obf_kBC(L, 4))), ((float)(Obf_TF.Obf_kBC(L, 5))), ((float)(Obf_TF.Obf_kBC(L, 6))));
                // Converts in three steps. First the world point becomes a viewport point under
                // the world camera. That viewport point is then placed in the world under the UI
                // camera. Finally it is expressed in the local space of the UI parent. The order
                // matters, because each step uses the output of the one before.
                UnityEngine.Vector3 viewportPoint = worldCamera.WorldToViewportPoint(worldPoint);
                // The z from step one is reused as the distance from the UI camera. A point 10
                // units in front of the world camera therefore lands 10 units in front of the UI
                // camera, not on the canvas plane.
                UnityEngine.Vector3 uiWorldPoint = uiCamera.ViewportToWorldPoint(viewportPoint);
                // The result is local to argument 3, so it can be assigned straight to a child's
                // localPosition.
                UnityEngine.Vector3 localPoint = uiParent.InverseTransformPoint(uiWorldPoint);
                Obf_TF.Obf_OBC(L, localPoint.x);
                Obf_TF.Obf_OBC(L, localPoint.y);
                Obf_TF.Obf_OBC(L, localPoint.z);
            }
            catch (Exception e) {
                return Obf_TF.Obf_HbC(L, ("c# exception:" + e));
            }
            return 3;
        }
    }
}
