/*
 * Reads and writes single elements of typed arrays for the xLua bridge, one element type per
 * branch. TryArrayGet takes the element at a C# index and pushes it onto the Lua stack through a
 * ValuePusher method picked for that element type. TryArraySet converts the Lua value at a given
 * stack slot with the translator's generic Get and stores it straight into the array element. Both
 * methods check the same element types in the same order, compare the supplied Type by exact
 * equality, and return true at the first match or false when no branch applies. Nothing is kept
 * between calls; each call works only on the array, indices and Lua state it is passed.
 */
namespace ScriptBridge
{
    using UnityEngine;
    using System;
    using UnityEngine.SceneManagement;
    using UIAnimation;
    using UnityEngine.UI;
    
    /// <summary>
    /// Declares no fields and only static members, so calls share no state and need no instance. An
    /// element type is supported only where a branch names it, and reading and writing are listed
    /// separately. A new type therefore needs a branch in both methods, or the direction without
    /// one returns false for it.
    /// </summary>
    public class ArrayValueAccessor
    {
        /// <summary>
        /// Pushes one element of obj onto the Lua stack when type is one of the listed array types.
        /// type is compared with typeof(X[]) for exact equality, then obj is cast with as and
        /// indexed with index. index is used unchanged as a zero-based C# index. On success exactly
        /// one value is pushed and true is returned at once. Example: type Vector3[], obj a
        /// four-element Vector3[], index 2 pushes the third element.
        /// </summary>
        internal static bool TryArrayGet(System.Type type, System.IntPtr luaState, XLua.ObjectTranslator translator, System.Object obj, int index)
        {
            // This branch relies on type describing obj. If obj is not a Vector2[], the as cast
            // gives null and values[index] throws NullReferenceException before anything is
            // pushed.
            if ((type == typeof(Vector2[])))
            {
                Vector2[] values = (obj as Vector2[]);
                // values[index] is evaluated before the pusher runs. An index below 0, or at or
                // past Length, throws IndexOutOfRangeException and leaves the Lua stack unchanged:
                // with Length 3, index 3 fails and index 2 is the last valid element. The struct
                // is passed by value, so the pusher gets a copy of the element.
                XLua.ValuePusher.PushVector2(translator, luaState, values[index]);
                return true;
            }
            
            // Each value-type branch calls its own ValuePusher method, so the element reaches the
            // pusher with its static struct type. The call in this method does not box it to
            // object.
            if ((type == typeof(Vector3[])))
            {
                Vector3[] values = (obj as Vector3[]);
                XLua.ValuePusher.PushVector3(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Vector4[])))
            {
                Vector4[] values = (obj as Vector4[]);
                XLua.ValuePusher.PushVector4(translator, luaState, values[index]);
                return true;
            }
            
            // Color elements go through PushColor, not PushVector4, even though both hold four
            // floats. The branch is picked by the declared element type of the array, never by its
            // layout.
            if ((type == typeof(Color[])))
            {
                Color[] values = (obj as Color[]);
                XLua.ValuePusher.PushColor(translator, luaState, values[index]);
                return true;
            }
            
            // The quaternion is pushed exactly as stored. No normalization happens here, so a
            // non-unit value in the array reaches PushQuaternion unchanged.
            if ((type == typeof(Quaternion[])))
            {
                Quaternion[] values = (obj as Quaternion[]);
                XLua.ValuePusher.PushQuaternion(translator, luaState, values[index]);
                return true;
            }
            
            // Ray and Ray2D are separate element types with separate branches. A Ray2D[] never
            // equals typeof(Ray[]) and is handled further down, after Bounds.
            if ((type == typeof(Ray[])))
            {
                Ray[] values = (obj as Ray[]);
                XLua.ValuePusher.PushRay(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Bounds[])))
            {
                Bounds[] values = (obj as Bounds[]);
                XLua.ValuePusher.PushBounds(translator, luaState, values[index]);
                return true;
            }
            
            // Ray2D sitting after Bounds does not change any result. Each test is exact equality
            // and no type is listed twice, so at most one branch can match; the order only sets
            // how many comparisons run before the match.
            if ((type == typeof(Ray2D[])))
            {
                Ray2D[] values = (obj as Ray2D[]);
                XLua.ValuePusher.PushRay2D(translator, luaState, values[index]);
                return true;
            }
            
            // Every branch from here on uses the same pattern with a pusher named after the
            // element type, sometimes with the outer class folded in. FontSizeMapping.Mode, for
            // example, goes to PushFontSizeMappingMode.
            if ((type == typeof(FontSizeMapping.Mode[])))
            {
                FontSizeMapping.Mode[] values = (obj as FontSizeMapping.Mode[]);
                XLua.ValuePusher.PushFontSizeMappingMode(translator, luaState, values[index]);
                return true;
            }
            
            // With UnityEngine and System imported but not System.Threading, ThreadPriority
            // resolves to UnityEngine.ThreadPriority. A System.Threading.ThreadPriority[] does not
            // match this branch.
            if ((type == typeof(ThreadPriority[])))
            {
                ThreadPriority[] values = (obj as ThreadPriority[]);
                XLua.ValuePusher.PushThreadPriority(translator, luaState, values[index]);
                return true;
            }
            
            // Types from namespaces that are not imported are written fully qualified, as
            // GME.ITMGRoomType is here. typeof resolves that exact type, so only arrays of it
            // match.
            if ((type == typeof(GME.ITMGRoomType[])))
            {
                GME.ITMGRoomType[] values = (obj as GME.ITMGRoomType[]);
                XLua.ValuePusher.PushITMGRoomType(translator, luaState, values[index]);
                return true;
            }
            
            // Pusher names do not always follow the type path:
            // NetworkLib.VoiceCallAdapter.ReturnCode goes to PushVoiceCallReturnCode. To find the
            // pusher for a type, follow the call in its branch rather than guessing from the type
            // name.
            if ((type == typeof(NetworkLib.VoiceCallAdapter.ReturnCode[])))
            {
                NetworkLib.VoiceCallAdapter.ReturnCode[] values = (obj as NetworkLib.VoiceCallAdapter.ReturnCode[]);
                XLua.ValuePusher.PushVoiceCallReturnCode(translator, luaState, values[index]);
                return true;
            }
            
            // The four TMP_InputField nested types that follow each have their own branch and
            // pusher. A ContentType[] element never reaches the InputType, CharacterValidation or
            // LineType pushers, even though all four types are nested in the same class.
            if ((type == typeof(TMPro.TMP_InputField.ContentType[])))
            {
                TMPro.TMP_InputField.ContentType[] values = (obj as TMPro.TMP_InputField.ContentType[]);
                XLua.ValuePusher.PushInputFieldContentType(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(TMPro.TMP_InputField.InputType[])))
            {
                TMPro.TMP_InputField.InputType[] values = (obj as TMPro.TMP_InputField.InputType[]);
                XLua.ValuePusher.PushInputFieldInputType(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(TMPro.TMP_InputField.CharacterValidation[])))
            {
                TMPro.TMP_InputField.CharacterValidation[] values = (obj as TMPro.TMP_InputField.CharacterValidation[]);
                XLua.ValuePusher.PushInputFieldCharacterValidation(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(TMPro.TMP_InputField.LineType[])))
            {
                TMPro.TMP_InputField.LineType[] values = (obj as TMPro.TMP_InputField.LineType[]);
                XLua.ValuePusher.PushInputFieldLineType(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(MirrorImage.MirrorType[])))
            {
                MirrorImage.MirrorType[] values = (obj as MirrorImage.MirrorType[]);
                XLua.ValuePusher.PushMirrorType(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Draggable.DragMode[])))
            {
                Draggable.DragMode[] values = (obj as Draggable.DragMode[]);
                XLua.ValuePusher.PushDragMode(translator, luaState, values[index]);
                return true;
            }
            
            // Image resolves to UnityEngine.UI.Image through the UnityEngine.UI import. The seven
            // Image branches from here through Origin360 each pair one nested type with one
            // pusher.
            if ((type == typeof(Image.Type[])))
            {
                Image.Type[] values = (obj as Image.Type[]);
                XLua.ValuePusher.PushImageType(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Image.FillMethod[])))
            {
                Image.FillMethod[] values = (obj as Image.FillMethod[]);
                XLua.ValuePusher.PushImageFillMethod(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Image.OriginHorizontal[])))
            {
                Image.OriginHorizontal[] values = (obj as Image.OriginHorizontal[]);
                XLua.ValuePusher.PushImageOriginHorizontal(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Image.OriginVertical[])))
            {
                Image.OriginVertical[] values = (obj as Image.OriginVertical[]);
                XLua.ValuePusher.PushImageOriginVertical(translator, luaState, values[index]);
                return true;
            }
            
            // Origin90, Origin180 and Origin360 are distinct types. An array of one never passes
            // another's equality test, so each reaches only its own pusher.
            if ((type == typeof(Image.Origin90[])))
            {
                Image.Origin90[] values = (obj as Image.Origin90[]);
                XLua.ValuePusher.PushImageOrigin90(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Image.Origin180[])))
            {
                Image.Origin180[] values = (obj as Image.Origin180[]);
                XLua.ValuePusher.PushImageOrigin180(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Image.Origin360[])))
            {
                Image.Origin360[] values = (obj as Image.Origin360[]);
                XLua.ValuePusher.PushImageOrigin360(translator, luaState, values[index]);
                return true;
            }
            
            // LoopList.EDirection and LoopList.EAlign map to PushLoopListDirection and
            // PushLoopListAlign. The E prefix is dropped in the pusher names and the LoopList
            // prefix is kept.
            if ((type == typeof(LoopList.EDirection[])))
            {
                LoopList.EDirection[] values = (obj as LoopList.EDirection[]);
                XLua.ValuePusher.PushLoopListDirection(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(LoopList.EAlign[])))
            {
                LoopList.EAlign[] values = (obj as LoopList.EAlign[]);
                XLua.ValuePusher.PushLoopListAlign(translator, luaState, values[index]);
                return true;
            }
            
            // Slider, Selectable and Toggle resolve through the UnityEngine.UI import.
            // Toggle.ToggleTransition has its own branch, separate from Selectable.Transition, so
            // each array type keeps its own pusher.
            if ((type == typeof(Slider.Direction[])))
            {
                Slider.Direction[] values = (obj as Slider.Direction[]);
                XLua.ValuePusher.PushSliderDirection(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Selectable.Transition[])))
            {
                Selectable.Transition[] values = (obj as Selectable.Transition[]);
                XLua.ValuePusher.PushSelectableTransition(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Toggle.ToggleTransition[])))
            {
                Toggle.ToggleTransition[] values = (obj as Toggle.ToggleTransition[]);
                XLua.ValuePusher.PushToggleTransition(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(ClickEvent.ClickEventType[])))
            {
                ClickEvent.ClickEventType[] values = (obj as ClickEvent.ClickEventType[]);
                XLua.ValuePusher.PushClickEventType(translator, luaState, values[index]);
                return true;
            }
            
            // A combined EXRFlags value is read as one element and handed to PushEXRFlags in a
            // single call. The branch does not split it into separate bits.
            if ((type == typeof(Texture2D.EXRFlags[])))
            {
                Texture2D.EXRFlags[] values = (obj as Texture2D.EXRFlags[]);
                XLua.ValuePusher.PushEXRFlags(translator, luaState, values[index]);
                return true;
            }
            
            // The three CanvasScaler branches map ScaleMode, ScreenMatchMode and Unit to pushers
            // with a Canvas prefix. For example, ScaleMode goes to PushCanvasScaleMode and
            // ScreenMatchMode to PushCanvasScreenMatchMode.
            if ((type == typeof(CanvasScaler.ScaleMode[])))
            {
                CanvasScaler.ScaleMode[] values = (obj as CanvasScaler.ScaleMode[]);
                XLua.ValuePusher.PushCanvasScaleMode(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(CanvasScaler.ScreenMatchMode[])))
            {
                CanvasScaler.ScreenMatchMode[] values = (obj as CanvasScaler.ScreenMatchMode[]);
                XLua.ValuePusher.PushCanvasScreenMatchMode(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(CanvasScaler.Unit[])))
            {
                CanvasScaler.Unit[] values = (obj as CanvasScaler.Unit[]);
                XLua.ValuePusher.PushCanvasUnit(translator, luaState, values[index]);
                return true;
            }
            
            // CommonTriggerType is written unqualified. It matches only the type that this name
            // resolves to from this namespace and its imports, not any same-named type elsewhere.
            if ((type == typeof(CommonTriggerType[])))
            {
                CommonTriggerType[] values = (obj as CommonTriggerType[]);
                XLua.ValuePusher.PushCommonTriggerType(translator, luaState, values[index]);
                return true;
            }
            
            // UIAnimator.EState, EInterpolateMode and ELoopMode go to pushers that drop the E and
            // keep the UIAnimator prefix, such as PushUIAnimatorState and PushUIAnimatorLoopMode.
            if ((type == typeof(UIAnimator.EState[])))
            {
                UIAnimator.EState[] values = (obj as UIAnimator.EState[]);
                XLua.ValuePusher.PushUIAnimatorState(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(UIAnimator.EInterpolateMode[])))
            {
                UIAnimator.EInterpolateMode[] values = (obj as UIAnimator.EInterpolateMode[]);
                XLua.ValuePusher.PushUIAnimatorInterpolateMode(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(UIAnimator.ELoopMode[])))
            {
                UIAnimator.ELoopMode[] values = (obj as UIAnimator.ELoopMode[]);
                XLua.ValuePusher.PushUIAnimatorLoopMode(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(RectTransform.Edge[])))
            {
                RectTransform.Edge[] values = (obj as RectTransform.Edge[]);
                XLua.ValuePusher.PushRectTransformEdge(translator, luaState, values[index]);
                return true;
            }
            
            // RectTransform.Axis and LoopGridLayoutGroup.Axis share a simple name but are
            // different types. RectTransform.Axis[] reaches PushRectTransformAxis here, and
            // LoopGridLayoutGroup.Axis[] reaches PushLoopGridAxis two branches below.
            if ((type == typeof(RectTransform.Axis[])))
            {
                RectTransform.Axis[] values = (obj as RectTransform.Axis[]);
                XLua.ValuePusher.PushRectTransformAxis(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(LoopGridLayoutGroup.Axis[])))
            {
                LoopGridLayoutGroup.Axis[] values = (obj as LoopGridLayoutGroup.Axis[]);
                XLua.ValuePusher.PushLoopGridAxis(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(LoopGridLayoutGroup.Constraint[])))
            {
                LoopGridLayoutGroup.Constraint[] values = (obj as LoopGridLayoutGroup.Constraint[]);
                XLua.ValuePusher.PushLoopGridConstraint(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(LoopGridLayoutGroup.Corner[])))
            {
                LoopGridLayoutGroup.Corner[] values = (obj as LoopGridLayoutGroup.Corner[]);
                XLua.ValuePusher.PushLoopGridCorner(translator, luaState, values[index]);
                return true;
            }
            
            // UIRedDot.RedDotTypeEnum goes to PushRedDotType. Both the outer class name and the
            // Enum suffix are left out of the pusher name.
            if ((type == typeof(UIRedDot.RedDotTypeEnum[])))
            {
                UIRedDot.RedDotTypeEnum[] values = (obj as UIRedDot.RedDotTypeEnum[]);
                XLua.ValuePusher.PushRedDotType(translator, luaState, values[index]);
                return true;
            }
            
            // ETCJoystick's three nested types and the five ETCBase types after them go to pushers
            // without the class prefix, such as PushJoystickArea, PushJoystickRadiusBase and
            // PushControlType.
            if ((type == typeof(ETCJoystick.JoystickArea[])))
            {
                ETCJoystick.JoystickArea[] values = (obj as ETCJoystick.JoystickArea[]);
                XLua.ValuePusher.PushJoystickArea(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(ETCJoystick.JoystickType[])))
            {
                ETCJoystick.JoystickType[] values = (obj as ETCJoystick.JoystickType[]);
                XLua.ValuePusher.PushJoystickType(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(ETCJoystick.RadiusBase[])))
            {
                ETCJoystick.RadiusBase[] values = (obj as ETCJoystick.RadiusBase[]);
                XLua.ValuePusher.PushJoystickRadiusBase(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(ETCBase.ControlType[])))
            {
                ETCBase.ControlType[] values = (obj as ETCBase.ControlType[]);
                XLua.ValuePusher.PushControlType(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(ETCBase.RectAnchor[])))
            {
                ETCBase.RectAnchor[] values = (obj as ETCBase.RectAnchor[]);
                XLua.ValuePusher.PushRectAnchor(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(ETCBase.DPadAxis[])))
            {
                ETCBase.DPadAxis[] values = (obj as ETCBase.DPadAxis[]);
                XLua.ValuePusher.PushDPadAxis(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(ETCBase.CameraMode[])))
            {
                ETCBase.CameraMode[] values = (obj as ETCBase.CameraMode[]);
                XLua.ValuePusher.PushCameraMode(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(ETCBase.CameraTargetMode[])))
            {
                ETCBase.CameraTargetMode[] values = (obj as ETCBase.CameraTargetMode[]);
                XLua.ValuePusher.PushCameraTargetMode(translator, luaState, values[index]);
                return true;
            }
            
            // ScrollRect.MovementType goes to PushScrollMovementType, and
            // ScrollRect.ScrollbarVisibility goes to PushScrollbarVisibility.
            if ((type == typeof(ScrollRect.MovementType[])))
            {
                ScrollRect.MovementType[] values = (obj as ScrollRect.MovementType[]);
                XLua.ValuePusher.PushScrollMovementType(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(ScrollRect.ScrollbarVisibility[])))
            {
                ScrollRect.ScrollbarVisibility[] values = (obj as ScrollRect.ScrollbarVisibility[]);
                XLua.ValuePusher.PushScrollbarVisibility(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Camera.GateFitMode[])))
            {
                Camera.GateFitMode[] values = (obj as Camera.GateFitMode[]);
                XLua.ValuePusher.PushGateFitMode(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Camera.FieldOfViewAxis[])))
            {
                Camera.FieldOfViewAxis[] values = (obj as Camera.FieldOfViewAxis[]);
                XLua.ValuePusher.PushFieldOfViewAxis(translator, luaState, values[index]);
                return true;
            }
            
            // Camera.StereoscopicEye and Camera.MonoOrStereoscopicEye are separate types with
            // separate branches. An array of one is never pushed with the other's pusher.
            if ((type == typeof(Camera.StereoscopicEye[])))
            {
                Camera.StereoscopicEye[] values = (obj as Camera.StereoscopicEye[]);
                XLua.ValuePusher.PushStereoscopicEye(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Camera.MonoOrStereoscopicEye[])))
            {
                Camera.MonoOrStereoscopicEye[] values = (obj as Camera.MonoOrStereoscopicEye[]);
                XLua.ValuePusher.PushMonoOrStereoscopicEye(translator, luaState, values[index]);
                return true;
            }
            
            // CA_VirtualCameraNode.enumVirtualCamera maps to PushVirtualCameraType. This is
            // another pusher name that does not follow the type name.
            if ((type == typeof(CA_VirtualCameraNode.enumVirtualCamera[])))
            {
                CA_VirtualCameraNode.enumVirtualCamera[] values = (obj as CA_VirtualCameraNode.enumVirtualCamera[]);
                XLua.ValuePusher.PushVirtualCameraType(translator, luaState, values[index]);
                return true;
            }
            
            // RenderMode is written unqualified and resolves through the UnityEngine import. Only
            // arrays of that resolved type match.
            if ((type == typeof(RenderMode[])))
            {
                RenderMode[] values = (obj as RenderMode[]);
                XLua.ValuePusher.PushRenderMode(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(RD_Gfx.GfxState[])))
            {
                RD_Gfx.GfxState[] values = (obj as RD_Gfx.GfxState[]);
                XLua.ValuePusher.PushGfxState(translator, luaState, values[index]);
                return true;
            }
            
            // DayOfWeek resolves to System.DayOfWeek through the System import.
            if ((type == typeof(DayOfWeek[])))
            {
                DayOfWeek[] values = (obj as DayOfWeek[]);
                XLua.ValuePusher.PushDayOfWeek(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(UT_PrefabPoolManager.PrefabType[])))
            {
                UT_PrefabPoolManager.PrefabType[] values = (obj as UT_PrefabPoolManager.PrefabType[]);
                XLua.ValuePusher.PushPrefabType(translator, luaState, values[index]);
                return true;
            }
            
            // LoadSceneMode comes from the UnityEngine.SceneManagement import. Without that
            // import, typeof in this branch would not resolve.
            if ((type == typeof(LoadSceneMode[])))
            {
                LoadSceneMode[] values = (obj as LoadSceneMode[]);
                XLua.ValuePusher.PushLoadSceneMode(translator, luaState, values[index]);
                return true;
            }
            
            // HttpNetworkManager.RequestType goes to PushHttpRequestType, which adds Http and
            // drops the class name.
            if ((type == typeof(HttpNetworkManager.RequestType[])))
            {
                HttpNetworkManager.RequestType[] values = (obj as HttpNetworkManager.RequestType[]);
                XLua.ValuePusher.PushHttpRequestType(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(NetworkReachability[])))
            {
                NetworkReachability[] values = (obj as NetworkReachability[]);
                XLua.ValuePusher.PushNetworkReachability(translator, luaState, values[index]);
                return true;
            }
            
            // LoadGroupTag and LoadType, both nested in HappyEngine.HLAsset, go to
            // PushLoadGroupTag and PushLoadType.
            if ((type == typeof(HappyEngine.HLAsset.LoadGroupTag[])))
            {
                HappyEngine.HLAsset.LoadGroupTag[] values = (obj as HappyEngine.HLAsset.LoadGroupTag[]);
                XLua.ValuePusher.PushLoadGroupTag(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(HappyEngine.HLAsset.LoadType[])))
            {
                HappyEngine.HLAsset.LoadType[] values = (obj as HappyEngine.HLAsset.LoadType[]);
                XLua.ValuePusher.PushLoadType(translator, luaState, values[index]);
                return true;
            }
            
            // This is the last branch checked. Matching it costs one comparison per earlier
            // branch, and a type that fails here has been compared against the whole list.
            if ((type == typeof(MapObjType[])))
            {
                MapObjType[] values = (obj as MapObjType[]);
                XLua.ValuePusher.PushMapObjType(translator, luaState, values[index]);
                return true;
            }
            
            // No branch matched: nothing was pushed and obj was not indexed. false reports that
            // this element type is not handled here. A null type also ends here, because null
            // equals none of the typeof values.
            return false;
        }
        
        /// <summary>
        /// Converts the Lua value at stack slot objIndex to the array's element type and stores it
        /// at arrayIndex. It checks the same type list, in the same order, as TryArrayGet.
        /// arrayIndex is a zero-based C# index used unchanged; objIndex goes to Get as a Lua stack
        /// index. Example: type Quaternion[], arrayIndex 1, objIndex -1 converts the value on top
        /// of the stack and overwrites the second element.
        /// </summary>
        internal static bool TryArraySet(System.Type type, System.IntPtr luaState, XLua.ObjectTranslator translator, System.Object obj, int arrayIndex, int objIndex)
        {
            // As when reading, the cast relies on type matching obj. A mismatch gives null, and
            // forming the element reference throws NullReferenceException.
            if ((type == typeof(Vector2[])))
            {
                // Arrays are reference types, so values is the same array as obj. The write below
                // lands in the caller's array and is seen through every reference to it.
                Vector2[] values = (obj as Vector2[]);
                // Passing `out values[arrayIndex]` hands Get a reference to the array element
                // itself. The converted value is stored straight into the array with no temporary
                // copy, and for structs the whole element is replaced.
                translator.Get<Vector2>(luaState, objIndex, out values[arrayIndex]);
                // The return only reports that the element type was recognized and Get was called.
                // Get's own outcome is not examined here.
                return true;
            }
            
            // The reference out values[arrayIndex] is formed before Get runs. An arrayIndex
            // outside 0..Length-1 throws IndexOutOfRangeException before the Lua value is read:
            // for a length-4 Vector3[], arrayIndex 4 fails and 3 is the last valid slot.
            if ((type == typeof(Vector3[])))
            {
                Vector3[] values = (obj as Vector3[]);
                translator.Get<Vector3>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Vector4[])))
            {
                Vector4[] values = (obj as Vector4[]);
                translator.Get<Vector4>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            // Colors are read through the generic Get<Color>. The reading method, by contrast,
            // uses the dedicated PushColor, so the two directions go through different code paths.
            if ((type == typeof(Color[])))
            {
                Color[] values = (obj as Color[]);
                translator.Get<Color>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            // The converted quaternion is stored as Get produces it. No normalization is applied
            // before it lands in the array.
            if ((type == typeof(Quaternion[])))
            {
                Quaternion[] values = (obj as Quaternion[]);
                translator.Get<Quaternion>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Ray[])))
            {
                Ray[] values = (obj as Ray[]);
                translator.Get<Ray>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Bounds[])))
            {
                Bounds[] values = (obj as Bounds[]);
                translator.Get<Bounds>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            // Ray2D again comes after Bounds, matching the order in the reading method. Only exact
            // type equality decides which branch runs.
            if ((type == typeof(Ray2D[])))
            {
                Ray2D[] values = (obj as Ray2D[]);
                translator.Get<Ray2D>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            // The enum branches reuse the generic Get<T> with the enum type. Whatever mapping
            // from a script value to the enum Get applies is used unchanged for every enum
            // listed here.
            if ((type == typeof(FontSizeMapping.Mode[])))
            {
                FontSizeMapping.Mode[] values = (obj as FontSizeMapping.Mode[]);
                translator.Get<FontSizeMapping.Mode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            // ThreadPriority resolves to UnityEngine.ThreadPriority, as in the reading method, so
            // Get<ThreadPriority> converts into that engine type.
            if ((type == typeof(ThreadPriority[])))
            {
                ThreadPriority[] values = (obj as ThreadPriority[]);
                translator.Get<ThreadPriority>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(GME.ITMGRoomType[])))
            {
                GME.ITMGRoomType[] values = (obj as GME.ITMGRoomType[]);
                translator.Get<GME.ITMGRoomType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            // Each branch passes the element type explicitly as Get's type argument. An out
            // argument must have exactly that type, so the type argument and the array element
            // type have to agree for the branch to compile.
            if ((type == typeof(NetworkLib.VoiceCallAdapter.ReturnCode[])))
            {
                NetworkLib.VoiceCallAdapter.ReturnCode[] values = (obj as NetworkLib.VoiceCallAdapter.ReturnCode[]);
                translator.Get<NetworkLib.VoiceCallAdapter.ReturnCode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            // Writing into one TMP_InputField array type leaves arrays of the other three types
            // untouched. Each branch writes only into the array that obj refers to.
            if ((type == typeof(TMPro.TMP_InputField.ContentType[])))
            {
                TMPro.TMP_InputField.ContentType[] values = (obj as TMPro.TMP_InputField.ContentType[]);
                translator.Get<TMPro.TMP_InputField.ContentType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(TMPro.TMP_InputField.InputType[])))
            {
                TMPro.TMP_InputField.InputType[] values = (obj as TMPro.TMP_InputField.InputType[]);
                translator.Get<TMPro.TMP_InputField.InputType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(TMPro.TMP_InputField.CharacterValidation[])))
            {
                TMPro.TMP_InputField.CharacterValidation[] values = (obj as TMPro.TMP_InputField.CharacterValidation[]);
                translator.Get<TMPro.TMP_InputField.CharacterValidation>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(TMPro.TMP_InputField.LineType[])))
            {
                TMPro.TMP_InputField.LineType[] values = (obj as TMPro.TMP_InputField.LineType[]);
                translator.Get<TMPro.TMP_InputField.LineType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(MirrorImage.MirrorType[])))
            {
                MirrorImage.MirrorType[] values = (obj as MirrorImage.MirrorType[]);
                translator.Get<MirrorImage.MirrorType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Draggable.DragMode[])))
            {
                Draggable.DragMode[] values = (obj as Draggable.DragMode[]);
                translator.Get<Draggable.DragMode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            // The Image branches from here through Origin360 each call Get with their own nested
            // type. Get therefore converts into exactly the element type of the array being
            // written.
            if ((type == typeof(Image.Type[])))
            {
                Image.Type[] values = (obj as Image.Type[]);
                translator.Get<Image.Type>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Image.FillMethod[])))
            {
                Image.FillMethod[] values = (obj as Image.FillMethod[]);
                translator.Get<Image.FillMethod>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Image.OriginHorizontal[])))
            {
                Image.OriginHorizontal[] values = (obj as Image.OriginHorizontal[]);
                translator.Get<Image.OriginHorizontal>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Image.OriginVertical[])))
            {
                Image.OriginVertical[] values = (obj as Image.OriginVertical[]);
                translator.Get<Image.OriginVertical>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Image.Origin90[])))
            {
                Image.Origin90[] values = (obj as Image.Origin90[]);
                translator.Get<Image.Origin90>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Image.Origin180[])))
            {
                Image.Origin180[] values = (obj as Image.Origin180[]);
                translator.Get<Image.Origin180>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Image.Origin360[])))
            {
                Image.Origin360[] values = (obj as Image.Origin360[]);
                translator.Get<Image.Origin360>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(LoopList.EDirection[])))
            {
                LoopList.EDirection[] values = (obj as LoopList.EDirection[]);
                translator.Get<LoopList.EDirection>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(LoopList.EAlign[])))
            {
                LoopList.EAlign[] values = (obj as LoopList.EAlign[]);
                translator.Get<LoopList.EAlign>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Slider.Direction[])))
            {
                Slider.Direction[] values = (obj as Slider.Direction[]);
                translator.Get<Slider.Direction>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Selectable.Transition[])))
            {
                Selectable.Transition[] values = (obj as Selectable.Transition[]);
                translator.Get<Selectable.Transition>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Toggle.ToggleTransition[])))
            {
                Toggle.ToggleTransition[] values = (obj as Toggle.ToggleTransition[]);
                translator.Get<Toggle.ToggleTransition>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(ClickEvent.ClickEventType[])))
            {
                ClickEvent.ClickEventType[] values = (obj as ClickEvent.ClickEventType[]);
                translator.Get<ClickEvent.ClickEventType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            // Texture2D.EXRFlags is a flags enum, so a single element can hold a combination of
            // bits. The value is stored as Get produces it, without checking it against the
            // defined members.
            if ((type == typeof(Texture2D.EXRFlags[])))
            {
                Texture2D.EXRFlags[] values = (obj as Texture2D.EXRFlags[]);
                translator.Get<Texture2D.EXRFlags>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            // Storing a CanvasScaler setting here changes only the array element. No CanvasScaler
            // component is read or changed by this method.
            if ((type == typeof(CanvasScaler.ScaleMode[])))
            {
                CanvasScaler.ScaleMode[] values = (obj as CanvasScaler.ScaleMode[]);
                translator.Get<CanvasScaler.ScaleMode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(CanvasScaler.ScreenMatchMode[])))
            {
                CanvasScaler.ScreenMatchMode[] values = (obj as CanvasScaler.ScreenMatchMode[]);
                translator.Get<CanvasScaler.ScreenMatchMode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(CanvasScaler.Unit[])))
            {
                CanvasScaler.Unit[] values = (obj as CanvasScaler.Unit[]);
                translator.Get<CanvasScaler.Unit>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(CommonTriggerType[])))
            {
                CommonTriggerType[] values = (obj as CommonTriggerType[]);
                translator.Get<CommonTriggerType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(UIAnimator.EState[])))
            {
                UIAnimator.EState[] values = (obj as UIAnimator.EState[]);
                translator.Get<UIAnimator.EState>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(UIAnimator.EInterpolateMode[])))
            {
                UIAnimator.EInterpolateMode[] values = (obj as UIAnimator.EInterpolateMode[]);
                translator.Get<UIAnimator.EInterpolateMode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(UIAnimator.ELoopMode[])))
            {
                UIAnimator.ELoopMode[] values = (obj as UIAnimator.ELoopMode[]);
                translator.Get<UIAnimator.ELoopMode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(RectTransform.Edge[])))
            {
                RectTransform.Edge[] values = (obj as RectTransform.Edge[]);
                translator.Get<RectTransform.Edge>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(RectTransform.Axis[])))
            {
                RectTransform.Axis[] values = (obj as RectTransform.Axis[]);
                translator.Get<RectTransform.Axis>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            // Get<RectTransform.Axis> and Get<LoopGridLayoutGroup.Axis> are separate
            // instantiations. The array type alone decides which one runs, even for the same Lua
            // value.
            if ((type == typeof(LoopGridLayoutGroup.Axis[])))
            {
                LoopGridLayoutGroup.Axis[] values = (obj as LoopGridLayoutGroup.Axis[]);
                translator.Get<LoopGridLayoutGroup.Axis>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(LoopGridLayoutGroup.Constraint[])))
            {
                LoopGridLayoutGroup.Constraint[] values = (obj as LoopGridLayoutGroup.Constraint[]);
                translator.Get<LoopGridLayoutGroup.Constraint>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(LoopGridLayoutGroup.Corner[])))
            {
                LoopGridLayoutGroup.Corner[] values = (obj as LoopGridLayoutGroup.Corner[]);
                translator.Get<LoopGridLayoutGroup.Corner>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(UIRedDot.RedDotTypeEnum[])))
            {
                UIRedDot.RedDotTypeEnum[] values = (obj as UIRedDot.RedDotTypeEnum[]);
                translator.Get<UIRedDot.RedDotTypeEnum>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            // The ETCJoystick and ETCBase branches that follow convert into their nested types
            // with no range check in this method. The stored value is whatever Get yields.
            if ((type == typeof(ETCJoystick.JoystickArea[])))
            {
                ETCJoystick.JoystickArea[] values = (obj as ETCJoystick.JoystickArea[]);
                translator.Get<ETCJoystick.JoystickArea>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(ETCJoystick.JoystickType[])))
            {
                ETCJoystick.JoystickType[] values = (obj as ETCJoystick.JoystickType[]);
                translator.Get<ETCJoystick.JoystickType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(ETCJoystick.RadiusBase[])))
            {
                ETCJoystick.RadiusBase[] values = (obj as ETCJoystick.RadiusBase[]);
                translator.Get<ETCJoystick.RadiusBase>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(ETCBase.ControlType[])))
            {
                ETCBase.ControlType[] values = (obj as ETCBase.ControlType[]);
                translator.Get<ETCBase.ControlType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(ETCBase.RectAnchor[])))
            {
                ETCBase.RectAnchor[] values = (obj as ETCBase.RectAnchor[]);
                translator.Get<ETCBase.RectAnchor>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(ETCBase.DPadAxis[])))
            {
                ETCBase.DPadAxis[] values = (obj as ETCBase.DPadAxis[]);
                translator.Get<ETCBase.DPadAxis>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(ETCBase.CameraMode[])))
            {
                ETCBase.CameraMode[] values = (obj as ETCBase.CameraMode[]);
                translator.Get<ETCBase.CameraMode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(ETCBase.CameraTargetMode[])))
            {
                ETCBase.CameraTargetMode[] values = (obj as ETCBase.CameraTargetMode[]);
                translator.Get<ETCBase.CameraTargetMode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(ScrollRect.MovementType[])))
            {
                ScrollRect.MovementType[] values = (obj as ScrollRect.MovementType[]);
                translator.Get<ScrollRect.MovementType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(ScrollRect.ScrollbarVisibility[])))
            {
                ScrollRect.ScrollbarVisibility[] values = (obj as ScrollRect.ScrollbarVisibility[]);
                translator.Get<ScrollRect.ScrollbarVisibility>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Camera.GateFitMode[])))
            {
                Camera.GateFitMode[] values = (obj as Camera.GateFitMode[]);
                translator.Get<Camera.GateFitMode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Camera.FieldOfViewAxis[])))
            {
                Camera.FieldOfViewAxis[] values = (obj as Camera.FieldOfViewAxis[]);
                translator.Get<Camera.FieldOfViewAxis>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            // Get<Camera.StereoscopicEye> and Get<Camera.MonoOrStereoscopicEye> target different
            // types. The branch chosen by the array type decides which conversion runs.
            if ((type == typeof(Camera.StereoscopicEye[])))
            {
                Camera.StereoscopicEye[] values = (obj as Camera.StereoscopicEye[]);
                translator.Get<Camera.StereoscopicEye>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Camera.MonoOrStereoscopicEye[])))
            {
                Camera.MonoOrStereoscopicEye[] values = (obj as Camera.MonoOrStereoscopicEye[]);
                translator.Get<Camera.MonoOrStereoscopicEye>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(CA_VirtualCameraNode.enumVirtualCamera[])))
            {
                CA_VirtualCameraNode.enumVirtualCamera[] values = (obj as CA_VirtualCameraNode.enumVirtualCamera[]);
                translator.Get<CA_VirtualCameraNode.enumVirtualCamera>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(RenderMode[])))
            {
                RenderMode[] values = (obj as RenderMode[]);
                translator.Get<RenderMode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(RD_Gfx.GfxState[])))
            {
                RD_Gfx.GfxState[] values = (obj as RD_Gfx.GfxState[]);
                translator.Get<RD_Gfx.GfxState>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            // DayOfWeek here is System.DayOfWeek, matched through the System import, as in the
            // reading method.
            if ((type == typeof(DayOfWeek[])))
            {
                DayOfWeek[] values = (obj as DayOfWeek[]);
                translator.Get<DayOfWeek>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(UT_PrefabPoolManager.PrefabType[])))
            {
                UT_PrefabPoolManager.PrefabType[] values = (obj as UT_PrefabPoolManager.PrefabType[]);
                translator.Get<UT_PrefabPoolManager.PrefabType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            // Writing a LoadSceneMode element only records the value in the array. No scene
            // operation happens in this method.
            if ((type == typeof(LoadSceneMode[])))
            {
                LoadSceneMode[] values = (obj as LoadSceneMode[]);
                translator.Get<LoadSceneMode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(HttpNetworkManager.RequestType[])))
            {
                HttpNetworkManager.RequestType[] values = (obj as HttpNetworkManager.RequestType[]);
                translator.Get<HttpNetworkManager.RequestType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(NetworkReachability[])))
            {
                NetworkReachability[] values = (obj as NetworkReachability[]);
                translator.Get<NetworkReachability>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(HappyEngine.HLAsset.LoadGroupTag[])))
            {
                HappyEngine.HLAsset.LoadGroupTag[] values = (obj as HappyEngine.HLAsset.LoadGroupTag[]);
                translator.Get<HappyEngine.HLAsset.LoadGroupTag>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(HappyEngine.HLAsset.LoadType[])))
            {
                HappyEngine.HLAsset.LoadType[] values = (obj as HappyEngine.HLAsset.LoadType[]);
                translator.Get<HappyEngine.HLAsset.LoadType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            // This is the last type checked before returning false. Writing a later-added type
            // needs a branch here as well as in TryArrayGet.
            if ((type == typeof(MapObjType[])))
            {
                MapObjType[] values = (obj as MapObjType[]);
                translator.Get<MapObjType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            // No branch matched: Get was not called, the value at objIndex was not read and the
            // array is unchanged. A null type also ends here.
            return false;
        }
    }
}
