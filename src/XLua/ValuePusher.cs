/*
 * Gives generated bridge code one typed entry point per value type or enum. Each method takes the
 * translator, the pointer L and a value, and sends the value on through translator.PushAny. No
 * method keeps state or looks at the value, so all of them behave alike. What appears on the Lua
 * side, and how a value type is held there, is decided inside PushAny, not here. The typed
 * signatures let a caller choose a pusher by the static type it already holds, with no cast at the
 * call site.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UIAnimation;

namespace XLua
{
    /// <summary>
    /// Pushes of value types and enums for the generated bridges and array accessors: each value
    /// goes to Lua through the translator as the copy it is.
    /// </summary>
    public static class ValuePusher
    {
        /// <summary>
        /// Vector2 is a struct, so value arrives here as a copy. Later changes to the caller's
        /// variable do not reach what was pushed, and the same holds for every struct parameter
        /// below.
        /// </summary>
        public static void PushVector2(ObjectTranslator translator, IntPtr L, Vector2 value)
        {
            // A null translator throws NullReferenceException at this call because nothing here
            // checks it. L is not checked or used either; it is only passed along.
            translator.PushAny(L, value);
        }

        /// <summary>
        /// No component is rounded or converted on the way, so a NaN or infinite coordinate reaches
        /// PushAny exactly as it is.
        /// </summary>
        public static void PushVector3(ObjectTranslator translator, IntPtr L, Vector3 value)
        {
            translator.PushAny(L, value);
        }

        /// <summary>
        /// The four float channels go on untouched: values outside 0..1, such as HDR colors carry,
        /// are not clamped here.
        /// </summary>
        public static void PushColor(ObjectTranslator translator, IntPtr L, Color value)
        {
            translator.PushAny(L, value);
        }

        /// <summary>
        /// Vector4 follows the same path as the other vectors, a single struct value with all four
        /// components as given.
        /// </summary>
        public static void PushVector4(ObjectTranslator translator, IntPtr L, Vector4 value)
        {
            translator.PushAny(L, value);
        }

        /// <summary>
        /// The quaternion is not normalized here, so a non-unit rotation built from raw components
        /// reaches PushAny with those same components.
        /// </summary>
        public static void PushQuaternion(ObjectTranslator translator, IntPtr L, Quaternion value)
        {
            translator.PushAny(L, value);
        }

        /// <summary>
        /// The origin and the direction travel inside the one struct value, not as two separate
        /// pushes.
        /// </summary>
        public static void PushRay(ObjectTranslator translator, IntPtr L, Ray value)
        {
            translator.PushAny(L, value);
        }

        /// <summary>
        /// Bounds goes as one struct holding both center and extents, so a reader on the other side
        /// receives one value, not its parts.
        /// </summary>
        public static void PushBounds(ObjectTranslator translator, IntPtr L, Bounds value)
        {
            translator.PushAny(L, value);
        }

        /// <summary>
        /// Ray2D is pushed as its own type, not converted to a three-dimensional Ray first.
        /// </summary>
        public static void PushRay2D(ObjectTranslator translator, IntPtr L, Ray2D value)
        {
            translator.PushAny(L, value);
        }

        /// <summary>
        /// From here on every parameter is an enum. The method hands PushAny the typed enum value,
        /// not its number, so any mapping to an integer or an object is left to PushAny.
        /// </summary>
        public static void PushFontSizeMappingMode(ObjectTranslator translator, IntPtr L, FontSizeMapping.Mode value)
        {
            translator.PushAny(L, value);
        }

        /// <summary>
        /// System.Threading is not imported, so ThreadPriority here binds to
        /// UnityEngine.ThreadPriority. A pusher for the System.Threading enum would need its own
        /// method with the full name.
        /// </summary>
        public static void PushThreadPriority(ObjectTranslator translator, IntPtr L, ThreadPriority value)
        {
            translator.PushAny(L, value);
        }

        /// <summary>
        /// Types whose namespaces are not imported are named in full in the signature; the body
        /// stays the same single call.
        /// </summary>
        public static void PushITMGRoomType(ObjectTranslator translator, IntPtr L, GME.ITMGRoomType value)
        {
            translator.PushAny(L, value);
        }

        public static void PushVoiceCallReturnCode(ObjectTranslator translator, IntPtr L, NetworkLib.VoiceCallAdapter.ReturnCode value)
        {
            translator.PushAny(L, value);
        }

        public static void PushInputFieldContentType(ObjectTranslator translator, IntPtr L, TMPro.TMP_InputField.ContentType value)
        {
            translator.PushAny(L, value);
        }

        public static void PushInputFieldInputType(ObjectTranslator translator, IntPtr L, TMPro.TMP_InputField.InputType value)
        {
            translator.PushAny(L, value);
        }

        public static void PushInputFieldCharacterValidation(ObjectTranslator translator, IntPtr L, TMPro.TMP_InputField.CharacterValidation value)
        {
            translator.PushAny(L, value);
        }

        public static void PushInputFieldLineType(ObjectTranslator translator, IntPtr L, TMPro.TMP_InputField.LineType value)
        {
            translator.PushAny(L, value);
        }

        public static void PushMirrorType(ObjectTranslator translator, IntPtr L, MirrorImage.MirrorType value)
        {
            translator.PushAny(L, value);
        }

        public static void PushDragMode(ObjectTranslator translator, IntPtr L, Draggable.DragMode value)
        {
            translator.PushAny(L, value);
        }

        /// <summary>
        /// Image and its nested enums resolve through the UnityEngine.UI using at the top.
        /// </summary>
        public static void PushImageType(ObjectTranslator translator, IntPtr L, Image.Type value)
        {
            translator.PushAny(L, value);
        }

        public static void PushImageFillMethod(ObjectTranslator translator, IntPtr L, Image.FillMethod value)
        {
            translator.PushAny(L, value);
        }

        /// <summary>
        /// Each origin enum is a distinct nested type, so each needs its own typed method even
        /// though all the bodies are identical.
        /// </summary>
        public static void PushImageOriginHorizontal(ObjectTranslator translator, IntPtr L, Image.OriginHorizontal value)
        {
            translator.PushAny(L, value);
        }

        public static void PushImageOriginVertical(ObjectTranslator translator, IntPtr L, Image.OriginVertical value)
        {
            translator.PushAny(L, value);
        }

        public static void PushImageOrigin90(ObjectTranslator translator, IntPtr L, Image.Origin90 value)
        {
            translator.PushAny(L, value);
        }

        public static void PushImageOrigin180(ObjectTranslator translator, IntPtr L, Image.Origin180 value)
        {
            translator.PushAny(L, value);
        }

        public static void PushImageOrigin360(ObjectTranslator translator, IntPtr L, Image.Origin360 value)
        {
            translator.PushAny(L, value);
        }

        public static void PushLoopListDirection(ObjectTranslator translator, IntPtr L, LoopList.EDirection value)
        {
            translator.PushAny(L, value);
        }

        public static void PushLoopListAlign(ObjectTranslator translator, IntPtr L, LoopList.EAlign value)
        {
            translator.PushAny(L, value);
        }

        public static void PushSliderDirection(ObjectTranslator translator, IntPtr L, Slider.Direction value)
        {
            translator.PushAny(L, value);
        }

        public static void PushSelectableTransition(ObjectTranslator translator, IntPtr L, Selectable.Transition value)
        {
            translator.PushAny(L, value);
        }

        public static void PushToggleTransition(ObjectTranslator translator, IntPtr L, Toggle.ToggleTransition value)
        {
            translator.PushAny(L, value);
        }

        public static void PushClickEventType(ObjectTranslator translator, IntPtr L, ClickEvent.ClickEventType value)
        {
            translator.PushAny(L, value);
        }

        /// <summary>
        /// A combined value, such as two flags or'ed together, arrives as one enum value and is
        /// pushed as one, not split into its members.
        /// </summary>
        public static void PushEXRFlags(ObjectTranslator translator, IntPtr L, Texture2D.EXRFlags value)
        {
            translator.PushAny(L, value);
        }

        /// <summary>
        /// The three CanvasScaler enums below come through the same UnityEngine.UI using as Image
        /// and Slider.
        /// </summary>
        public static void PushCanvasScaleMode(ObjectTranslator translator, IntPtr L, CanvasScaler.ScaleMode value)
        {
            translator.PushAny(L, value);
        }

        public static void PushCanvasScreenMatchMode(ObjectTranslator translator, IntPtr L, CanvasScaler.ScreenMatchMode value)
        {
            translator.PushAny(L, value);
        }

        public static void PushCanvasUnit(ObjectTranslator translator, IntPtr L, CanvasScaler.Unit value)
        {
            translator.PushAny(L, value);
        }

        public static void PushCommonTriggerType(ObjectTranslator translator, IntPtr L, CommonTriggerType value)
        {
            translator.PushAny(L, value);
        }

        public static void PushUIAnimatorState(ObjectTranslator translator, IntPtr L, UIAnimator.EState value)
        {
            translator.PushAny(L, value);
        }

        public static void PushUIAnimatorInterpolateMode(ObjectTranslator translator, IntPtr L, UIAnimator.EInterpolateMode value)
        {
            translator.PushAny(L, value);
        }

        public static void PushUIAnimatorLoopMode(ObjectTranslator translator, IntPtr L, UIAnimator.ELoopMode value)
        {
            translator.PushAny(L, value);
        }

        public static void PushRectTransformEdge(ObjectTranslator translator, IntPtr L, RectTransform.Edge value)
        {
            translator.PushAny(L, value);
        }

        public static void PushRectTransformAxis(ObjectTranslator translator, IntPtr L, RectTransform.Axis value)
        {
            translator.PushAny(L, value);
        }

        public static void PushLoopGridAxis(ObjectTranslator translator, IntPtr L, LoopGridLayoutGroup.Axis value)
        {
            translator.PushAny(L, value);
        }

        public static void PushLoopGridConstraint(ObjectTranslator translator, IntPtr L, LoopGridLayoutGroup.Constraint value)
        {
            translator.PushAny(L, value);
        }

        public static void PushLoopGridCorner(ObjectTranslator translator, IntPtr L, LoopGridLayoutGroup.Corner value)
        {
            translator.PushAny(L, value);
        }

        public static void PushRedDotType(ObjectTranslator translator, IntPtr L, UIRedDot.RedDotTypeEnum value)
        {
            translator.PushAny(L, value);
        }

        public static void PushJoystickArea(ObjectTranslator translator, IntPtr L, ETCJoystick.JoystickArea value)
        {
            translator.PushAny(L, value);
        }

        public static void PushJoystickType(ObjectTranslator translator, IntPtr L, ETCJoystick.JoystickType value)
        {
            translator.PushAny(L, value);
        }

        public static void PushJoystickRadiusBase(ObjectTranslator translator, IntPtr L, ETCJoystick.RadiusBase value)
        {
            translator.PushAny(L, value);
        }

        public static void PushControlType(ObjectTranslator translator, IntPtr L, ETCBase.ControlType value)
        {
            translator.PushAny(L, value);
        }

        public static void PushRectAnchor(ObjectTranslator translator, IntPtr L, ETCBase.RectAnchor value)
        {
            translator.PushAny(L, value);
        }

        public static void PushDPadAxis(ObjectTranslator translator, IntPtr L, ETCBase.DPadAxis value)
        {
            translator.PushAny(L, value);
        }

        public static void PushCameraMode(ObjectTranslator translator, IntPtr L, ETCBase.CameraMode value)
        {
            translator.PushAny(L, value);
        }

        public static void PushCameraTargetMode(ObjectTranslator translator, IntPtr L, ETCBase.CameraTargetMode value)
        {
            translator.PushAny(L, value);
        }

        public static void PushScrollMovementType(ObjectTranslator translator, IntPtr L, ScrollRect.MovementType value)
        {
            translator.PushAny(L, value);
        }

        public static void PushScrollbarVisibility(ObjectTranslator translator, IntPtr L, ScrollRect.ScrollbarVisibility value)
        {
            translator.PushAny(L, value);
        }

        /// <summary>
        /// The Camera enums are nested in UnityEngine.Camera and need no using beyond UnityEngine.
        /// </summary>
        public static void PushGateFitMode(ObjectTranslator translator, IntPtr L, Camera.GateFitMode value)
        {
            translator.PushAny(L, value);
        }

        public static void PushFieldOfViewAxis(ObjectTranslator translator, IntPtr L, Camera.FieldOfViewAxis value)
        {
            translator.PushAny(L, value);
        }

        public static void PushStereoscopicEye(ObjectTranslator translator, IntPtr L, Camera.StereoscopicEye value)
        {
            translator.PushAny(L, value);
        }

        public static void PushMonoOrStereoscopicEye(ObjectTranslator translator, IntPtr L, Camera.MonoOrStereoscopicEye value)
        {
            translator.PushAny(L, value);
        }

        public static void PushVirtualCameraType(ObjectTranslator translator, IntPtr L, CA_VirtualCameraNode.enumVirtualCamera value)
        {
            translator.PushAny(L, value);
        }

        public static void PushRenderMode(ObjectTranslator translator, IntPtr L, RenderMode value)
        {
            translator.PushAny(L, value);
        }

        public static void PushGfxState(ObjectTranslator translator, IntPtr L, RD_Gfx.GfxState value)
        {
            translator.PushAny(L, value);
        }

        /// <summary>
        /// DayOfWeek is System.DayOfWeek, Sunday 0 through Saturday 6; this method hands on the
        /// enum, not that number.
        /// </summary>
        public static void PushDayOfWeek(ObjectTranslator translator, IntPtr L, DayOfWeek value)
        {
            translator.PushAny(L, value);
        }

        /// <summary>
        /// UT_PrefabPoolManager.PrefabType declares no members, so any value it holds is a cast
        /// number. That number is pushed as it stands, with no check against a named member.
        /// </summary>
        public static void PushPrefabType(ObjectTranslator translator, IntPtr L, UT_PrefabPoolManager.PrefabType value)
        {
            translator.PushAny(L, value);
        }

        /// <summary>
        /// LoadSceneMode comes from the UnityEngine.SceneManagement using; Single and Additive are
        /// its two members.
        /// </summary>
        public static void PushLoadSceneMode(ObjectTranslator translator, IntPtr L, LoadSceneMode value)
        {
            translator.PushAny(L, value);
        }

        public static void PushHttpRequestType(ObjectTranslator translator, IntPtr L, HttpNetworkManager.RequestType value)
        {
            translator.PushAny(L, value);
        }

        /// <summary>
        /// NetworkReachability is UnityEngine's enum of NotReachable,
        /// ReachableViaCarrierDataNetwork and ReachableViaLocalAreaNetwork.
        /// </summary>
        public static void PushNetworkReachability(ObjectTranslator translator, IntPtr L, NetworkReachability value)
        {
            translator.PushAny(L, value);
        }

        public static void PushLoadGroupTag(ObjectTranslator translator, IntPtr L, HappyEngine.HLAsset.LoadGroupTag value)
        {
            translator.PushAny(L, value);
        }

        public static void PushLoadType(ObjectTranslator translator, IntPtr L, HappyEngine.HLAsset.LoadType value)
        {
            translator.PushAny(L, value);
        }

        /// <summary>
        /// A new pushable type takes one more method of this same shape; only the parameter type
        /// changes.
        /// </summary>
        public static void PushMapObjType(ObjectTranslator translator, IntPtr L, MapObjType value)
        {
            translator.PushAny(L, value);
        }
    }
}
