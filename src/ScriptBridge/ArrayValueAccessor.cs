namespace ScriptBridge
{
    using UnityEngine;
    using System;
    using UnityEngine.SceneManagement;
    using UIAnimation;
    using UnityEngine.UI;
    
    /// <summary>
    /// Dispatch table that lets scripts read and write one element of a typed array without boxing
    /// it through object. Each supported element type has a branch in TryArrayGet and a matching
    /// branch in TryArraySet. Keep the two lists in step. A type added to only one of them can then
    /// be read but not written, or written but not read, and the caller only sees a false return.
    /// </summary>
    public class ArrayValueAccessor
    {
        /// <summary>
        /// Pushes element `index` of `obj` onto the script stack using the push helper for that
        /// element type. Returns true when `type` matched one of the listed array types, false
        /// otherwise so the caller can fall back to its general path.
        /// </summary>
        internal static bool TryArrayGet(System.Type type, System.IntPtr luaState, ScriptTranslator translator, System.Object obj, int index)
        {
            // Matching uses exact Type equality, not IsAssignableFrom. An array of a different
            // element type never enters a branch, even one whose values would convert, such as
            // int[] for an enum. Branch order therefore does not change which branch runs, because
            // at most one can match.
            if ((type == typeof(Vector2[])))
            {
                Vector2[] values = (obj as Vector2[]);
                ValuePusher.PushVector2(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Vector3[])))
            {
                Vector3[] values = (obj as Vector3[]);
                ValuePusher.PushVector3(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Vector4[])))
            {
                Vector4[] values = (obj as Vector4[]);
                ValuePusher.PushVector4(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Color[])))
            {
                Color[] values = (obj as Color[]);
                ValuePusher.PushColor(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Quaternion[])))
            {
                Quaternion[] values = (obj as Quaternion[]);
                ValuePusher.PushQuaternion(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Ray[])))
            {
                Ray[] values = (obj as Ray[]);
                ValuePusher.PushRay(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Bounds[])))
            {
                Bounds[] values = (obj as Bounds[]);
                ValuePusher.PushBounds(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Ray2D[])))
            {
                Ray2D[] values = (obj as Ray2D[]);
                ValuePusher.PushRay2D(translator, luaState, values[index]);
                return true;
            }
            
            // The enum branches from here on follow the same pattern as the struct branches above.
            // Each enum has its own push helper, so scripts get a value specific to that enum
            // rather than a plain number chosen here.
            if ((type == typeof(FontSizeMapping.Mode[])))
            {
                FontSizeMapping.Mode[] values = (obj as FontSizeMapping.Mode[]);
                ValuePusher.PushFontSizeMappingMode(translator, luaState, values[index]);
                return true;
            }
            
            // This is UnityEngine.ThreadPriority, not System.Threading.ThreadPriority. The `using
            // UnityEngine;` directive comes before `using System;`, but System.Threading is not
            // imported, so the name resolves to the Unity enum.
            if ((type == typeof(ThreadPriority[])))
            {
                ThreadPriority[] values = (obj as ThreadPriority[]);
                ValuePusher.PushThreadPriority(translator, luaState, values[index]);
                return true;
            }
            
            // Types from other namespaces are written fully qualified because those namespaces are
            // not imported at the top of this file.
            if ((type == typeof(GME.ITMGRoomType[])))
            {
                GME.ITMGRoomType[] values = (obj as GME.ITMGRoomType[]);
                ValuePusher.PushITMGRoomType(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(NetworkLib.VoiceCallAdapter.ReturnCode[])))
            {
                NetworkLib.VoiceCallAdapter.ReturnCode[] values = (obj as NetworkLib.VoiceCallAdapter.ReturnCode[]);
                ValuePusher.PushVoiceCallReturnCode(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(TMPro.TMP_InputField.ContentType[])))
            {
                TMPro.TMP_InputField.ContentType[] values = (obj as TMPro.TMP_InputField.ContentType[]);
                ValuePusher.PushInputFieldContentType(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(TMPro.TMP_InputField.InputType[])))
            {
                TMPro.TMP_InputField.InputType[] values = (obj as TMPro.TMP_InputField.InputType[]);
                ValuePusher.PushInputFieldInputType(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(TMPro.TMP_InputField.CharacterValidation[])))
            {
                TMPro.TMP_InputField.CharacterValidation[] values = (obj as TMPro.TMP_InputField.CharacterValidation[]);
                ValuePusher.PushInputFieldCharacterValidation(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(TMPro.TMP_InputField.LineType[])))
            {
                TMPro.TMP_InputField.LineType[] values = (obj as TMPro.TMP_InputField.LineType[]);
                ValuePusher.PushInputFieldLineType(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(MirrorImage.MirrorType[])))
            {
                MirrorImage.MirrorType[] values = (obj as MirrorImage.MirrorType[]);
                ValuePusher.PushMirrorType(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Draggable.DragMode[])))
            {
                Draggable.DragMode[] values = (obj as Draggable.DragMode[]);
                ValuePusher.PushDragMode(translator, luaState, values[index]);
                return true;
            }
            
            // Image here resolves to UnityEngine.UI.Image through the `using UnityEngine.UI;`
            // directive. If another imported namespace also declared an Image type, this reference
            // would become ambiguous and stop compiling.
            if ((type == typeof(Image.Type[])))
            {
                Image.Type[] values = (obj as Image.Type[]);
                ValuePusher.PushImageType(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Image.FillMethod[])))
            {
                Image.FillMethod[] values = (obj as Image.FillMethod[]);
                ValuePusher.PushImageFillMethod(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Image.OriginHorizontal[])))
            {
                Image.OriginHorizontal[] values = (obj as Image.OriginHorizontal[]);
                ValuePusher.PushImageOriginHorizontal(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Image.OriginVertical[])))
            {
                Image.OriginVertical[] values = (obj as Image.OriginVertical[]);
                ValuePusher.PushImageOriginVertical(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Image.Origin90[])))
            {
                Image.Origin90[] values = (obj as Image.Origin90[]);
                ValuePusher.PushImageOrigin90(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Image.Origin180[])))
            {
                Image.Origin180[] values = (obj as Image.Origin180[]);
                ValuePusher.PushImageOrigin180(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Image.Origin360[])))
            {
                Image.Origin360[] values = (obj as Image.Origin360[]);
                ValuePusher.PushImageOrigin360(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(LoopList.EDirection[])))
            {
                LoopList.EDirection[] values = (obj as LoopList.EDirection[]);
                ValuePusher.PushLoopListDirection(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(LoopList.EAlign[])))
            {
                LoopList.EAlign[] values = (obj as LoopList.EAlign[]);
                ValuePusher.PushLoopListAlign(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Slider.Direction[])))
            {
                Slider.Direction[] values = (obj as Slider.Direction[]);
                ValuePusher.PushSliderDirection(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Selectable.Transition[])))
            {
                Selectable.Transition[] values = (obj as Selectable.Transition[]);
                ValuePusher.PushSelectableTransition(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Toggle.ToggleTransition[])))
            {
                Toggle.ToggleTransition[] values = (obj as Toggle.ToggleTransition[]);
                ValuePusher.PushToggleTransition(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(ClickEvent.ClickEventType[])))
            {
                ClickEvent.ClickEventType[] values = (obj as ClickEvent.ClickEventType[]);
                ValuePusher.PushClickEventType(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Texture2D.EXRFlags[])))
            {
                Texture2D.EXRFlags[] values = (obj as Texture2D.EXRFlags[]);
                ValuePusher.PushEXRFlags(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(CanvasScaler.ScaleMode[])))
            {
                CanvasScaler.ScaleMode[] values = (obj as CanvasScaler.ScaleMode[]);
                ValuePusher.PushCanvasScaleMode(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(CanvasScaler.ScreenMatchMode[])))
            {
                CanvasScaler.ScreenMatchMode[] values = (obj as CanvasScaler.ScreenMatchMode[]);
                ValuePusher.PushCanvasScreenMatchMode(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(CanvasScaler.Unit[])))
            {
                CanvasScaler.Unit[] values = (obj as CanvasScaler.Unit[]);
                ValuePusher.PushCanvasUnit(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(CommonTriggerType[])))
            {
                CommonTriggerType[] values = (obj as CommonTriggerType[]);
                ValuePusher.PushCommonTriggerType(translator, luaState, values[index]);
                return true;
            }
            
            // UIAnimator resolves through the `using UIAnimation;` directive. Removing that using
            // breaks these three branches in both methods.
            if ((type == typeof(UIAnimator.EState[])))
            {
                UIAnimator.EState[] values = (obj as UIAnimator.EState[]);
                ValuePusher.PushUIAnimatorState(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(UIAnimator.EInterpolateMode[])))
            {
                UIAnimator.EInterpolateMode[] values = (obj as UIAnimator.EInterpolateMode[]);
                ValuePusher.PushUIAnimatorInterpolateMode(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(UIAnimator.ELoopMode[])))
            {
                UIAnimator.ELoopMode[] values = (obj as UIAnimator.ELoopMode[]);
                ValuePusher.PushUIAnimatorLoopMode(translator, luaState, values[index]);
                return true;
            }
            
            // RectTransform.Edge and RectTransform.Axis are the UnityEngine enums.
            // LoopGridLayoutGroup.Axis below is a separate type with the same short name, so each
            // keeps its own branch and push helper.
            if ((type == typeof(RectTransform.Edge[])))
            {
                RectTransform.Edge[] values = (obj as RectTransform.Edge[]);
                ValuePusher.PushRectTransformEdge(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(RectTransform.Axis[])))
            {
                RectTransform.Axis[] values = (obj as RectTransform.Axis[]);
                ValuePusher.PushRectTransformAxis(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(LoopGridLayoutGroup.Axis[])))
            {
                LoopGridLayoutGroup.Axis[] values = (obj as LoopGridLayoutGroup.Axis[]);
                ValuePusher.PushLoopGridAxis(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(LoopGridLayoutGroup.Constraint[])))
            {
                LoopGridLayoutGroup.Constraint[] values = (obj as LoopGridLayoutGroup.Constraint[]);
                ValuePusher.PushLoopGridConstraint(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(LoopGridLayoutGroup.Corner[])))
            {
                LoopGridLayoutGroup.Corner[] values = (obj as LoopGridLayoutGroup.Corner[]);
                ValuePusher.PushLoopGridCorner(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(UIRedDot.RedDotTypeEnum[])))
            {
                UIRedDot.RedDotTypeEnum[] values = (obj as UIRedDot.RedDotTypeEnum[]);
                ValuePusher.PushRedDotType(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(ETCJoystick.JoystickArea[])))
            {
                ETCJoystick.JoystickArea[] values = (obj as ETCJoystick.JoystickArea[]);
                ValuePusher.PushJoystickArea(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(ETCJoystick.JoystickType[])))
            {
                ETCJoystick.JoystickType[] values = (obj as ETCJoystick.JoystickType[]);
                ValuePusher.PushJoystickType(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(ETCJoystick.RadiusBase[])))
            {
                ETCJoystick.RadiusBase[] values = (obj as ETCJoystick.RadiusBase[]);
                ValuePusher.PushJoystickRadiusBase(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(ETCBase.ControlType[])))
            {
                ETCBase.ControlType[] values = (obj as ETCBase.ControlType[]);
                ValuePusher.PushControlType(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(ETCBase.RectAnchor[])))
            {
                ETCBase.RectAnchor[] values = (obj as ETCBase.RectAnchor[]);
                ValuePusher.PushRectAnchor(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(ETCBase.DPadAxis[])))
            {
                ETCBase.DPadAxis[] values = (obj as ETCBase.DPadAxis[]);
                ValuePusher.PushDPadAxis(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(ETCBase.CameraMode[])))
            {
                ETCBase.CameraMode[] values = (obj as ETCBase.CameraMode[]);
                ValuePusher.PushCameraMode(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(ETCBase.CameraTargetMode[])))
            {
                ETCBase.CameraTargetMode[] values = (obj as ETCBase.CameraTargetMode[]);
                ValuePusher.PushCameraTargetMode(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(ScrollRect.MovementType[])))
            {
                ScrollRect.MovementType[] values = (obj as ScrollRect.MovementType[]);
                ValuePusher.PushScrollMovementType(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(ScrollRect.ScrollbarVisibility[])))
            {
                ScrollRect.ScrollbarVisibility[] values = (obj as ScrollRect.ScrollbarVisibility[]);
                ValuePusher.PushScrollbarVisibility(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Camera.GateFitMode[])))
            {
                Camera.GateFitMode[] values = (obj as Camera.GateFitMode[]);
                ValuePusher.PushGateFitMode(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Camera.FieldOfViewAxis[])))
            {
                Camera.FieldOfViewAxis[] values = (obj as Camera.FieldOfViewAxis[]);
                ValuePusher.PushFieldOfViewAxis(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Camera.StereoscopicEye[])))
            {
                Camera.StereoscopicEye[] values = (obj as Camera.StereoscopicEye[]);
                ValuePusher.PushStereoscopicEye(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(Camera.MonoOrStereoscopicEye[])))
            {
                Camera.MonoOrStereoscopicEye[] values = (obj as Camera.MonoOrStereoscopicEye[]);
                ValuePusher.PushMonoOrStereoscopicEye(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(CA_VirtualCameraNode.enumVirtualCamera[])))
            {
                CA_VirtualCameraNode.enumVirtualCamera[] values = (obj as CA_VirtualCameraNode.enumVirtualCamera[]);
                ValuePusher.PushVirtualCameraType(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(RenderMode[])))
            {
                RenderMode[] values = (obj as RenderMode[]);
                ValuePusher.PushRenderMode(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(RD_Gfx.GfxState[])))
            {
                RD_Gfx.GfxState[] values = (obj as RD_Gfx.GfxState[]);
                ValuePusher.PushGfxState(translator, luaState, values[index]);
                return true;
            }
            
            // DayOfWeek is System.DayOfWeek from the `using System;` directive. It is a plain .NET
            // enum, not a Unity type.
            if ((type == typeof(DayOfWeek[])))
            {
                DayOfWeek[] values = (obj as DayOfWeek[]);
                ValuePusher.PushDayOfWeek(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(UT_PrefabPoolManager.PrefabType[])))
            {
                UT_PrefabPoolManager.PrefabType[] values = (obj as UT_PrefabPoolManager.PrefabType[]);
                ValuePusher.PushPrefabType(translator, luaState, values[index]);
                return true;
            }
            
            // LoadSceneMode needs the `using UnityEngine.SceneManagement;` directive. It is the
            // only type in this file that depends on that import.
            if ((type == typeof(LoadSceneMode[])))
            {
                LoadSceneMode[] values = (obj as LoadSceneMode[]);
                ValuePusher.PushLoadSceneMode(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(HttpNetworkManager.RequestType[])))
            {
                HttpNetworkManager.RequestType[] values = (obj as HttpNetworkManager.RequestType[]);
                ValuePusher.PushHttpRequestType(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(NetworkReachability[])))
            {
                NetworkReachability[] values = (obj as NetworkReachability[]);
                ValuePusher.PushNetworkReachability(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(HappyEngine.HLAsset.LoadGroupTag[])))
            {
                HappyEngine.HLAsset.LoadGroupTag[] values = (obj as HappyEngine.HLAsset.LoadGroupTag[]);
                ValuePusher.PushLoadGroupTag(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(HappyEngine.HLAsset.LoadType[])))
            {
                HappyEngine.HLAsset.LoadType[] values = (obj as HappyEngine.HLAsset.LoadType[]);
                ValuePusher.PushLoadType(translator, luaState, values[index]);
                return true;
            }
            
            if ((type == typeof(MapObjType[])))
            {
                MapObjType[] values = (obj as MapObjType[]);
                ValuePusher.PushMapObjType(translator, luaState, values[index]);
                return true;
            }
            
            // None of the listed array types matched. Nothing has been pushed, so the stack is
            // unchanged and the caller may try another path or report the failure.
            return false;
        }
        
        /// <summary>
        /// Writes the value at stack slot `objIndex` into element `arrayIndex` of `obj`. Returns
        /// true when `type` matched a listed array type and false otherwise; on false the array is
        /// not touched.
        /// </summary>
        internal static bool TryArraySet(System.Type type, System.IntPtr luaState, ScriptTranslator translator, System.Object obj, int arrayIndex, int objIndex)
        {
            if ((type == typeof(Vector2[])))
            {
                Vector2[] values = (obj as Vector2[]);
                // Passing `out values[arrayIndex]` hands GetValue a reference to the array element
                // itself. The converted value is stored straight into the array with no temporary
                // copy, and for structs the whole element is replaced.
                translator.GetValue<Vector2>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Vector3[])))
            {
                Vector3[] values = (obj as Vector3[]);
                translator.GetValue<Vector3>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Vector4[])))
            {
                Vector4[] values = (obj as Vector4[]);
                translator.GetValue<Vector4>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Color[])))
            {
                Color[] values = (obj as Color[]);
                translator.GetValue<Color>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Quaternion[])))
            {
                Quaternion[] values = (obj as Quaternion[]);
                translator.GetValue<Quaternion>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Ray[])))
            {
                Ray[] values = (obj as Ray[]);
                translator.GetValue<Ray>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Bounds[])))
            {
                Bounds[] values = (obj as Bounds[]);
                translator.GetValue<Bounds>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Ray2D[])))
            {
                Ray2D[] values = (obj as Ray2D[]);
                translator.GetValue<Ray2D>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            // The enum branches reuse the generic GetValue<T> with the enum type. Whatever mapping
            // from a script value to the enum GetValue applies is used unchanged for every enum
            // listed here.
            if ((type == typeof(FontSizeMapping.Mode[])))
            {
                FontSizeMapping.Mode[] values = (obj as FontSizeMapping.Mode[]);
                translator.GetValue<FontSizeMapping.Mode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            // This resolves to UnityEngine.ThreadPriority for the same reason as in TryArrayGet.
            // Both methods must name the same type, or a read and a write of one array would take
            // different branches.
            if ((type == typeof(ThreadPriority[])))
            {
                ThreadPriority[] values = (obj as ThreadPriority[]);
                translator.GetValue<ThreadPriority>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(GME.ITMGRoomType[])))
            {
                GME.ITMGRoomType[] values = (obj as GME.ITMGRoomType[]);
                translator.GetValue<GME.ITMGRoomType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(NetworkLib.VoiceCallAdapter.ReturnCode[])))
            {
                NetworkLib.VoiceCallAdapter.ReturnCode[] values = (obj as NetworkLib.VoiceCallAdapter.ReturnCode[]);
                translator.GetValue<NetworkLib.VoiceCallAdapter.ReturnCode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(TMPro.TMP_InputField.ContentType[])))
            {
                TMPro.TMP_InputField.ContentType[] values = (obj as TMPro.TMP_InputField.ContentType[]);
                translator.GetValue<TMPro.TMP_InputField.ContentType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(TMPro.TMP_InputField.InputType[])))
            {
                TMPro.TMP_InputField.InputType[] values = (obj as TMPro.TMP_InputField.InputType[]);
                translator.GetValue<TMPro.TMP_InputField.InputType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(TMPro.TMP_InputField.CharacterValidation[])))
            {
                TMPro.TMP_InputField.CharacterValidation[] values = (obj as TMPro.TMP_InputField.CharacterValidation[]);
                translator.GetValue<TMPro.TMP_InputField.CharacterValidation>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(TMPro.TMP_InputField.LineType[])))
            {
                TMPro.TMP_InputField.LineType[] values = (obj as TMPro.TMP_InputField.LineType[]);
                translator.GetValue<TMPro.TMP_InputField.LineType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(MirrorImage.MirrorType[])))
            {
                MirrorImage.MirrorType[] values = (obj as MirrorImage.MirrorType[]);
                translator.GetValue<MirrorImage.MirrorType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Draggable.DragMode[])))
            {
                Draggable.DragMode[] values = (obj as Draggable.DragMode[]);
                translator.GetValue<Draggable.DragMode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Image.Type[])))
            {
                Image.Type[] values = (obj as Image.Type[]);
                translator.GetValue<Image.Type>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Image.FillMethod[])))
            {
                Image.FillMethod[] values = (obj as Image.FillMethod[]);
                translator.GetValue<Image.FillMethod>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Image.OriginHorizontal[])))
            {
                Image.OriginHorizontal[] values = (obj as Image.OriginHorizontal[]);
                translator.GetValue<Image.OriginHorizontal>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Image.OriginVertical[])))
            {
                Image.OriginVertical[] values = (obj as Image.OriginVertical[]);
                translator.GetValue<Image.OriginVertical>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Image.Origin90[])))
            {
                Image.Origin90[] values = (obj as Image.Origin90[]);
                translator.GetValue<Image.Origin90>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Image.Origin180[])))
            {
                Image.Origin180[] values = (obj as Image.Origin180[]);
                translator.GetValue<Image.Origin180>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Image.Origin360[])))
            {
                Image.Origin360[] values = (obj as Image.Origin360[]);
                translator.GetValue<Image.Origin360>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(LoopList.EDirection[])))
            {
                LoopList.EDirection[] values = (obj as LoopList.EDirection[]);
                translator.GetValue<LoopList.EDirection>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(LoopList.EAlign[])))
            {
                LoopList.EAlign[] values = (obj as LoopList.EAlign[]);
                translator.GetValue<LoopList.EAlign>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Slider.Direction[])))
            {
                Slider.Direction[] values = (obj as Slider.Direction[]);
                translator.GetValue<Slider.Direction>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Selectable.Transition[])))
            {
                Selectable.Transition[] values = (obj as Selectable.Transition[]);
                translator.GetValue<Selectable.Transition>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Toggle.ToggleTransition[])))
            {
                Toggle.ToggleTransition[] values = (obj as Toggle.ToggleTransition[]);
                translator.GetValue<Toggle.ToggleTransition>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(ClickEvent.ClickEventType[])))
            {
                ClickEvent.ClickEventType[] values = (obj as ClickEvent.ClickEventType[]);
                translator.GetValue<ClickEvent.ClickEventType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            // Texture2D.EXRFlags is a flags enum, so a single element can hold a combination of
            // bits. The value is stored as GetValue produces it, without checking it against the
            // defined members.
            if ((type == typeof(Texture2D.EXRFlags[])))
            {
                Texture2D.EXRFlags[] values = (obj as Texture2D.EXRFlags[]);
                translator.GetValue<Texture2D.EXRFlags>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(CanvasScaler.ScaleMode[])))
            {
                CanvasScaler.ScaleMode[] values = (obj as CanvasScaler.ScaleMode[]);
                translator.GetValue<CanvasScaler.ScaleMode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(CanvasScaler.ScreenMatchMode[])))
            {
                CanvasScaler.ScreenMatchMode[] values = (obj as CanvasScaler.ScreenMatchMode[]);
                translator.GetValue<CanvasScaler.ScreenMatchMode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(CanvasScaler.Unit[])))
            {
                CanvasScaler.Unit[] values = (obj as CanvasScaler.Unit[]);
                translator.GetValue<CanvasScaler.Unit>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(CommonTriggerType[])))
            {
                CommonTriggerType[] values = (obj as CommonTriggerType[]);
                translator.GetValue<CommonTriggerType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(UIAnimator.EState[])))
            {
                UIAnimator.EState[] values = (obj as UIAnimator.EState[]);
                translator.GetValue<UIAnimator.EState>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(UIAnimator.EInterpolateMode[])))
            {
                UIAnimator.EInterpolateMode[] values = (obj as UIAnimator.EInterpolateMode[]);
                translator.GetValue<UIAnimator.EInterpolateMode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(UIAnimator.ELoopMode[])))
            {
                UIAnimator.ELoopMode[] values = (obj as UIAnimator.ELoopMode[]);
                translator.GetValue<UIAnimator.ELoopMode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(RectTransform.Edge[])))
            {
                RectTransform.Edge[] values = (obj as RectTransform.Edge[]);
                translator.GetValue<RectTransform.Edge>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(RectTransform.Axis[])))
            {
                RectTransform.Axis[] values = (obj as RectTransform.Axis[]);
                translator.GetValue<RectTransform.Axis>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(LoopGridLayoutGroup.Axis[])))
            {
                LoopGridLayoutGroup.Axis[] values = (obj as LoopGridLayoutGroup.Axis[]);
                translator.GetValue<LoopGridLayoutGroup.Axis>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(LoopGridLayoutGroup.Constraint[])))
            {
                LoopGridLayoutGroup.Constraint[] values = (obj as LoopGridLayoutGroup.Constraint[]);
                translator.GetValue<LoopGridLayoutGroup.Constraint>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(LoopGridLayoutGroup.Corner[])))
            {
                LoopGridLayoutGroup.Corner[] values = (obj as LoopGridLayoutGroup.Corner[]);
                translator.GetValue<LoopGridLayoutGroup.Corner>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(UIRedDot.RedDotTypeEnum[])))
            {
                UIRedDot.RedDotTypeEnum[] values = (obj as UIRedDot.RedDotTypeEnum[]);
                translator.GetValue<UIRedDot.RedDotTypeEnum>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(ETCJoystick.JoystickArea[])))
            {
                ETCJoystick.JoystickArea[] values = (obj as ETCJoystick.JoystickArea[]);
                translator.GetValue<ETCJoystick.JoystickArea>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(ETCJoystick.JoystickType[])))
            {
                ETCJoystick.JoystickType[] values = (obj as ETCJoystick.JoystickType[]);
                translator.GetValue<ETCJoystick.JoystickType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(ETCJoystick.RadiusBase[])))
            {
                ETCJoystick.RadiusBase[] values = (obj as ETCJoystick.RadiusBase[]);
                translator.GetValue<ETCJoystick.RadiusBase>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(ETCBase.ControlType[])))
            {
                ETCBase.ControlType[] values = (obj as ETCBase.ControlType[]);
                translator.GetValue<ETCBase.ControlType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(ETCBase.RectAnchor[])))
            {
                ETCBase.RectAnchor[] values = (obj as ETCBase.RectAnchor[]);
                translator.GetValue<ETCBase.RectAnchor>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(ETCBase.DPadAxis[])))
            {
                ETCBase.DPadAxis[] values = (obj as ETCBase.DPadAxis[]);
                translator.GetValue<ETCBase.DPadAxis>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(ETCBase.CameraMode[])))
            {
                ETCBase.CameraMode[] values = (obj as ETCBase.CameraMode[]);
                translator.GetValue<ETCBase.CameraMode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(ETCBase.CameraTargetMode[])))
            {
                ETCBase.CameraTargetMode[] values = (obj as ETCBase.CameraTargetMode[]);
                translator.GetValue<ETCBase.CameraTargetMode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(ScrollRect.MovementType[])))
            {
                ScrollRect.MovementType[] values = (obj as ScrollRect.MovementType[]);
                translator.GetValue<ScrollRect.MovementType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(ScrollRect.ScrollbarVisibility[])))
            {
                ScrollRect.ScrollbarVisibility[] values = (obj as ScrollRect.ScrollbarVisibility[]);
                translator.GetValue<ScrollRect.ScrollbarVisibility>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Camera.GateFitMode[])))
            {
                Camera.GateFitMode[] values = (obj as Camera.GateFitMode[]);
                translator.GetValue<Camera.GateFitMode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Camera.FieldOfViewAxis[])))
            {
                Camera.FieldOfViewAxis[] values = (obj as Camera.FieldOfViewAxis[]);
                translator.GetValue<Camera.FieldOfViewAxis>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Camera.StereoscopicEye[])))
            {
                Camera.StereoscopicEye[] values = (obj as Camera.StereoscopicEye[]);
                translator.GetValue<Camera.StereoscopicEye>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(Camera.MonoOrStereoscopicEye[])))
            {
                Camera.MonoOrStereoscopicEye[] values = (obj as Camera.MonoOrStereoscopicEye[]);
                translator.GetValue<Camera.MonoOrStereoscopicEye>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(CA_VirtualCameraNode.enumVirtualCamera[])))
            {
                CA_VirtualCameraNode.enumVirtualCamera[] values = (obj as CA_VirtualCameraNode.enumVirtualCamera[]);
                translator.GetValue<CA_VirtualCameraNode.enumVirtualCamera>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(RenderMode[])))
            {
                RenderMode[] values = (obj as RenderMode[]);
                translator.GetValue<RenderMode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(RD_Gfx.GfxState[])))
            {
                RD_Gfx.GfxState[] values = (obj as RD_Gfx.GfxState[]);
                translator.GetValue<RD_Gfx.GfxState>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            // System.DayOfWeek, matching the branch in TryArrayGet.
            if ((type == typeof(DayOfWeek[])))
            {
                DayOfWeek[] values = (obj as DayOfWeek[]);
                translator.GetValue<DayOfWeek>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(UT_PrefabPoolManager.PrefabType[])))
            {
                UT_PrefabPoolManager.PrefabType[] values = (obj as UT_PrefabPoolManager.PrefabType[]);
                translator.GetValue<UT_PrefabPoolManager.PrefabType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(LoadSceneMode[])))
            {
                LoadSceneMode[] values = (obj as LoadSceneMode[]);
                translator.GetValue<LoadSceneMode>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(HttpNetworkManager.RequestType[])))
            {
                HttpNetworkManager.RequestType[] values = (obj as HttpNetworkManager.RequestType[]);
                translator.GetValue<HttpNetworkManager.RequestType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(NetworkReachability[])))
            {
                NetworkReachability[] values = (obj as NetworkReachability[]);
                translator.GetValue<NetworkReachability>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(HappyEngine.HLAsset.LoadGroupTag[])))
            {
                HappyEngine.HLAsset.LoadGroupTag[] values = (obj as HappyEngine.HLAsset.LoadGroupTag[]);
                translator.GetValue<HappyEngine.HLAsset.LoadGroupTag>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(HappyEngine.HLAsset.LoadType[])))
            {
                HappyEngine.HLAsset.LoadType[] values = (obj as HappyEngine.HLAsset.LoadType[]);
                translator.GetValue<HappyEngine.HLAsset.LoadType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            if ((type == typeof(MapObjType[])))
            {
                MapObjType[] values = (obj as MapObjType[]);
                translator.GetValue<MapObjType>(luaState, objIndex, out values[arrayIndex]);
                return true;
            }
            
            // No listed type matched, so neither the array nor the stack was touched. Unsupported
            // array types end up here and report failure to the caller.
            return false;
        }
    }
}
