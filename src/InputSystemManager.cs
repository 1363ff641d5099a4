/*
 * Gathers the game's input handling into one singleton that Lua can call. It gets an input action
 * asset and a key display mapping, either from serialized fields or through the resource loader,
 * and hands off to Obf_bn once both are present. The scheme map's actions and the keyboard actions
 * added by RegisterKeyAction are kept by name in registeredActions. Their started, performed and
 * canceled events fan out to per-name callback lists, gated by CanHandleShortcut. Rebinding uses
 * an edit cycle: BeginEdit clones currentConfigList, SwapBindings changes the clone, ApplyEdit
 * copies it back through Obf_fn, and EndEdit drops it. Update polls the key capture and the
 * any-input listeners every frame.
 */
using System.Linq;

[XLua.LuaCallCSharp(XLua.GenFlag.No)]
[LuaWhiteListAttribute]
public partial class InputSystemManager : HappyEngine.Base.SingletonMonoBehaviour<InputSystemManager>
{
    /// <summary>
    /// When left unassigned in the inspector, Initialize requests this asset by actionAssetName at
    /// runtime and OnActionAssetLoaded fills it in.
    /// </summary>
    [UnityEngine.SerializeField]
    private UnityEngine.InputSystem.InputActionAsset defaultSetting;

    [UnityEngine.SerializeField]
    private HappyEngine.InputSystem.KeyDisplayMappingAsset keyDisplayMappingAsset;


    /// <summary>
    /// Each flag records that one of the two assets is available. Whichever load finishes second
    /// sees the other flag set and calls Obf_bn.
    /// </summary>
    private bool isActionAssetLoaded;
    private bool isDisplayMappingLoaded;
    /// <summary>
    /// Set before any load starts, so a second Initialize call made while loads are still pending
    /// returns at once and does not issue duplicate load requests.
    /// </summary>
    private bool isInitialized = false;
    private static readonly string
        actionAssetName = "rokeyactionmapsasset.inputactions";

    private static readonly string
        actionAssetPath = "Assets/Editor/Resources/ArtRes/Bundle/ScriptableObject/RoKeyActionMapsAsset.inputactions";

    private static readonly string
        displayMappingAssetName = "keydisplaymappingasset.asset";

    private static readonly string
        displayMappingAssetPath = "Assets/Editor/Resources/ArtRes/Bundle/ScriptableObject/KeyDisplayMappingAsset.asset";

    /// <summary>
    /// 是否正处于用户输入文本状态
    /// </summary>
    private bool isInputFieldFocused = false;

    // 按键显示映射
    public HappyEngine.InputSystem.KeyDisplayMappingAsset KeyDisplayMapping
    {
        get
        {
            return keyDisplayMappingAsset;
        }
    }

    /// <summary>
    /// Calling it again does nothing. If both assets are already serialized, setup runs
    /// synchronously; otherwise it finishes later inside the load callbacks.
    /// </summary>
    public void Initialize ()
    {
        if (isInitialized)
        {
            return;
        }
        isInitialized = true;
        if (defaultSetting != null && keyDisplayMappingAsset != null)
        {
            Obf_bn();
        }
        else
        {
            // Outside play mode no load is requested for a missing asset, so Obf_bn is not reached
            // on this path.
            if (UnityEngine.Application.isPlaying)
            {
                // The flags start out as whatever is already present, so only the missing asset's
                // callback is awaited. For example, with defaultSetting serialized and the mapping
                // missing, isActionAssetLoaded is true and only OnDisplayMappingLoaded runs, which
                // then calls Obf_bn.
                isActionAssetLoaded = defaultSetting != null;
                isDisplayMappingLoaded = keyDisplayMappingAsset != null;
                if (defaultSetting == null)
                {
                    UT_ResourceLoadManager.Instance.BaseLoadUObject(actionAssetName, 7, OnActionAssetLoaded);
                }
                if (keyDisplayMappingAsset == null)
                {
                    UT_ResourceLoadManager.Instance.BaseLoadUObject(displayMappingAssetName, 7, OnDisplayMappingLoaded);
                }
            }
        }
    }
    private void OnActionAssetLoaded (UnityEngine.Object asset)
    {
        // The `as` cast means an object of another type leaves defaultSetting null, yet the asset
        // is still marked loaded, so Obf_bn can run with a null action asset.
        defaultSetting = asset as UnityEngine.InputSystem.InputActionAsset;
        isActionAssetLoaded = true;
        if (isDisplayMappingLoaded)
        {
            Obf_bn();
        }
    }

    private void OnDisplayMappingLoaded (UnityEngine.Object asset)
    {
        // Same pattern as OnActionAssetLoaded: a wrong asset type gives null here, but the flag is
        // still set.
        keyDisplayMappingAsset =
            asset as HappyEngine.InputSystem.KeyDisplayMappingAsset;
        isDisplayMappingLoaded = true;
        if (isActionAssetLoaded)
        {
            Obf_bn();
        }
    }

    public override void OnDestroy ()
    {
        // 清理运行时创建的输入操作
        foreach (var action in registeredActions.Values.ToArray())
        {
            // The values are copied with ToArray first, so disposing cannot disturb enumeration of
            // the dictionary.
            action?.Dispose();
        }

        // Disables and disposes the actions created by RegisterKeyAction, then empties keyActions.
        DisposeKeyActions();

        persistentActionMapA?.Dispose();
        persistentActionMapB?.Dispose();
        persistentActionMapC?.Dispose();
        persistentActionMapD?.Dispose();
        fixedActionNames.Clear();

        // Also removes the scheme's names from bindingDisplayTexts and registeredActions, and
        // disposes the map.
        RemoveCurrentScheme();
        anyInputCallbacks.Clear();

        // Every device that is a Gamepad is removed from the Input System when this manager is
        // destroyed, not only ones it created.
        var gamepads = UnityEngine.InputSystem.InputSystem.devices
            .Where((device) => device is UnityEngine.InputSystem.Gamepad)
            .ToArray();
        if (gamepads != null && gamepads.Length != 0)
        {
            foreach (var gamepad in gamepads)
            {
                UnityEngine.InputSystem.InputSystem.RemoveDevice(gamepad);
            }
        }

        // TMP_InputField.onFocusChanged is a static event, so without this unsubscribe it would
        // keep a reference to the destroyed manager and keep calling into it.
        TMPro.TMP_InputField.onFocusChanged -= OnInputFieldFocusChanged;

        // Matches the subscription made in BeginEdit. The check uses Unity's object truthiness, so
        // a destroyed EventSystem is skipped.
        if (UnityEngine.EventSystems.EventSystem.current)
        {
            UnityEngine.EventSystems.EventSystem.current.currentInputModule
                .OnPointerProgress -= OnPointerProgress;
        }

        base.OnDestroy();
    }
    /// <summary>
    /// 检查 JSON 配置表指定的绑定是否重叠
    /// </summary>
    private void CheckBindingOverlap ()
    {
        // Maps each binding string to the first action that claimed it. A later action with the
        // same binding logs an error naming both actions. A repeat inside the same action is
        // ignored without a log.
        System.Collections.Generic.Dictionary<string, string> bindingOwners =
            new System.Collections.Generic.Dictionary<string, string>();

        foreach (var action in currentSchemeMap.actions)
        {
            var bindings = Obf_Cn(action);
            foreach (var binding in bindings)
            {
                string owner;
                // Only the first owner is kept. With three actions sharing one binding, the second
                // and third are each reported against the first.
                if (bindingOwners.TryGetValue(binding, out owner))
                {
                    if (owner != action.name)
                        HappyEngine.GS_Debug.LogError(
                            $"可变键绑定重叠: [{action.name}] 与 [{owner}] 共用绑定 {binding}");
                    continue;
                }
                bindingOwners[binding] = action.name;
            }
        }
    }

    /// <summary>
    /// 移除旧配置的动作（同时清理对应事件注册表）
    /// </summary>
    private void RemoveCurrentScheme ()
    {
        // Only the current map's action names are removed from the two lookups. Entries added by
        // RegisterKeyAction under other names stay.
        if (currentSchemeMap != null)
        {
            foreach (var action in currentSchemeMap.actions)
            {
                bindingDisplayTexts.Remove(action.name);
                registeredActions.Remove(action.name);
            }
            currentSchemeMap.Dispose();
        }
        // Both fields are null afterwards, so CancelActiveInputs and StartKeyCapture skip the map
        // until a new one is assigned.
        currentSchemeMap = null;

        currentConfigList = null;


    }

    /// <summary>
    /// 应用指定的输入行为配置表
    /// </summary>
    /// <param name="useAlternate">true 时应用备用方案，false 时应用默认方案</param>
    /// <param name="customJson">自定义 JSON 配置表</param>
    [LuaExportWhiteListAttribute]
    public void ApplyScheme (bool useAlternate, string customJson = null)
    {
        // The old scheme goes first, so its names leave registeredActions and bindingDisplayTexts
        // before the chosen map list is passed to Obf_Bn.
        RemoveCurrentScheme();
        if (useAlternate)
        {
            Obf_Bn(alternateSchemeMaps, customJson);
        }
        else
        {
            Obf_Bn(defaultSchemeMaps, customJson);
        }

        // While an edit session is open, its working copy is replaced by parsing customJson, or by
        // an empty list when parsing yields null. This way the editor no longer holds bindings
        // from the scheme that was just removed.
        if (editingConfigList != null)
        {
            editingConfigList =
                UnityEngine.JsonUtility.FromJson<InputActionConfigList>(customJson) ??
                new InputActionConfigList();
        }

        // 通知按键显示文本更新
        foreach (var pair in displayChangedCallbacks)
        {
            // With shortcuts disabled, or for an action the new scheme lacks, listeners receive
            // null, which hides the labels.
            var displayText =
                isShortcutEnabled ? GetDisplayText(pair.Key) : null;
            foreach (var callback in pair.Value)
            {
                callback(displayText);
            }
        }
    }

    /// <summary>
    /// 解除当前绑定的所有输入方法
    /// </summary>
    public void CancelActiveInputs ()
    {
        // Sends a synthetic canceled event, with a default context, for every action still in
        // progress, so listeners that saw started can release held state such as movement.
        if (currentSchemeMap == null)
        {
            return;
        }

        foreach (var action in currentSchemeMap)
        {
            // OnActionCanceled itself checks CanHandleShortcut. Callers therefore run this before
            // setting the focus or capture flag, otherwise the cancel would be dropped.
            if (action.IsInProgress())
            {
                OnActionCanceled(action.name, default);
            }
        }
    }

    /// <summary>
    /// 设置按键为可变键
    /// </summary>
    /// <param name="actionName">输入行为名</param>
    /// <param name="keyCode">绑定的按键 KeyCode</param>
    /// <param name="modifiers">绑定的组合按键 KeyCode 数组</param>
    /// <returns>新绑定数据的 JSON</returns>
    [LuaExportWhiteListAttribute]
    public string SetBinding (
        string actionName,
        string keyCode,
        string[] modifiers = null
    )
    {
        // Fixed actions are rejected without changes, and the unchanged list is still returned as
        // JSON.
        if (fixedActionNames.Contains(actionName))
        {
            HappyEngine.GS_Debug.LogError($"固定键 [{actionName}] 不允许重绑定");
            return UnityEngine.JsonUtility.ToJson(currentConfigList);
        }

        InputActionConfig config = null;
        // The first config with a matching name is updated in place; when there is none, a new
        // entry is appended.
        foreach (var item in currentConfigList.configs)
        {
            if (item.actionName == actionName)
            {
                config = item;
                break;
            }
        }

        if (config != null)
        {
            config.keyCode = keyCode;
            config.modifiers = modifiers;
        }
        else
        {
            config = new InputActionConfig()
            {
                actionName = actionName,
                keyCode = keyCode,
                modifiers = modifiers
            };
            currentConfigList.configs.Add(config);
        }

        // Only the changed config goes through Obf_fn. The whole list is then serialized so the
        // caller can store it.
        Obf_fn(config);
        return UnityEngine.JsonUtility.ToJson(currentConfigList);
    }

    /// <summary>
    /// 设置或获取是否允许使用快捷键
    /// </summary>
    [LuaExportWhiteListAttribute]
    public bool ShortcutEnabled
    {
        get => isShortcutEnabled;
        set
        {
            // The setter pushes a display update to every listener even when the value has not
            // changed; listeners get null while shortcuts are disabled.
            isShortcutEnabled = value;
            foreach (var pair in displayChangedCallbacks)
            {
                var displayText =
                    isShortcutEnabled ? GetDisplayText(pair.Key) : null;
                foreach (var callback in pair.Value)
                {
                    callback(displayText);
                }
            }
        }
    }

    /// <summary>
    /// 是否允许处理快捷键（未在监听按键且未在输入文字）
    /// </summary>
    public bool CanHandleShortcut => !isCapturingKey && !isInputFieldFocused;

    /// <summary>
    /// 是否正在监听按键输入
    /// </summary>
    public bool IsCapturingKey => isCapturingKey;

    /// <summary>
    /// 是否正处于用户输入文本状态
    /// </summary>
    public bool IsInputFieldFocused => isInputFieldFocused;

    /// <summary>
    /// Only these four names are traced by TraceAction.
    /// </summary>
    private static bool IsMoveAction (string actionName)
    {
        return actionName == "MoveForward"
               || actionName == "MoveBackward"
               || actionName == "MoveLeft"
               || actionName == "MoveRight";
    }

    private void TraceAction (
        string phase,
        string actionName,
        System.Collections.Generic.Dictionary<string,
            System.Collections.Generic.List<System.Action<bool>>> callbackTable)
    {
        // Tracing is limited to movement, so other actions produce no log lines.
        if (!IsMoveAction(actionName))
        {
            return;
        }

        int callbackCount;
        System.Collections.Generic.List<System.Action<bool>> callbacks;
        // Reports 0 when no callback list exists for the name.
        callbackCount = callbackTable.TryGetValue(actionName, out callbacks)
            ? callbacks.Count
            : 0;

        bool actionPresent;
        UnityEngine.InputSystem.InputAction action;
        actionPresent = registeredActions.TryGetValue(actionName, out action);
        bool actionPressed = actionPresent && action.IsPressed();
        LC_WorldManager worldManager =
            HappyEngine.Base.SingletonMonoBehaviour<LC_WorldManager>.Instance;
        // A missing world manager is tolerated here and logged as false. The dispatch methods, by
        // contrast, call Instance directly.
        bool rawWorldBlock =
            worldManager != null && worldManager.m_bBlockInput;
        UnityEngine.Debug.Log(
            $"[RecoveryInputTrace] kind=action" +
            $" frame={UnityEngine.Time.frameCount}" +
            $" phase={phase}" +
            $" key={actionName}" +
            $" actionPresent={actionPresent}" +
            $" actionPressed={actionPressed}" +
            $" callbacks={callbackCount}" +
            $" canHandle={CanHandleShortcut}" +
            $" rawWorldBlock={rawWorldBlock}" +
            $" inputFieldFocus={isInputFieldFocused}" +
            $" capturingKey={isCapturingKey}");
    }

    /// <summary>
    /// 处理按下开始回调
    /// </summary>
    private void OnActionStarted (string actionName, UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        // The trace is logged before the CanHandleShortcut gate, so suppressed events still show
        // up in the log.
        TraceAction("started", actionName, startedCallbacks);

        // Callbacks run only when neither key capture nor text input is active. The world
        // manager's CanHandleInput is read once per event and passed to every callback.
        if (CanHandleShortcut && startedCallbacks.TryGetValue(actionName, out var callbacks))
        {
            var worldState = HappyEngine.Base.SingletonMonoBehaviour<LC_WorldManager>.Instance.CanHandleInput();
            // Going backwards means a callback that removes itself through RemoveInputListener
            // does not shift entries that have not run yet. The most recently added callback runs
            // first.
            for (int i = callbacks.Count - 1; i >= 0; i--)
            {
                callbacks[i].Invoke(worldState);
            }
        }
    }

    /// <summary>
    /// 处理执行回调
    /// </summary>
    private void OnActionPerformed (string actionName, UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        TraceAction("performed", actionName, performedCallbacks);

        // Same gate and order as OnActionStarted, applied to the performed table.
        if (CanHandleShortcut && performedCallbacks.TryGetValue(actionName, out var callbacks))
        {
            var worldState = HappyEngine.Base.SingletonMonoBehaviour<LC_WorldManager>.Instance.CanHandleInput();
            for (int i = callbacks.Count - 1; i >= 0; i--)
            {
                callbacks[i].Invoke(worldState);
            }
        }
    }

    /// <summary>
    /// 处理取消回调
    /// </summary>
    private void OnActionCanceled (string actionName, UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        TraceAction("canceled", actionName, canceledCallbacks);

        // A release that happens while typing or capturing is not delivered. CancelActiveInputs
        // sends the cancel before those flags are set.
        if (CanHandleShortcut && canceledCallbacks.TryGetValue(actionName, out var callbacks))
        {
            var worldState = HappyEngine.Base.SingletonMonoBehaviour<LC_WorldManager>.Instance.CanHandleInput();
            for (int i = callbacks.Count - 1; i >= 0; i--)
            {
                callbacks[i].Invoke(worldState);
            }
        }
    }

    /// <summary>
    /// 获取所有已注册的输入动作名
    /// </summary>
    public string[] GetActionNames ()
    {
        // If the assets are still loading asynchronously, this can return fewer names than later
        // calls.
        Initialize();
        return registeredActions.Keys.ToArray();
    }

    /// <summary>
    /// 获取指定输入动作的按键显示文本
    /// </summary>
    [LuaExportWhiteListAttribute]
    public string GetDisplayText (string actionName)
    {
        return Extend.GetValue(bindingDisplayTexts, actionName);
    }

    /// <summary>
    /// 检查指定输入动作当前是否按下
    /// </summary>
    [LuaExportWhiteListAttribute]
    public bool IsActionPressed (string actionName)
    {
        // Unknown names give false rather than throwing.
        return registeredActions.TryGetValue(actionName, out var action) && action.IsPressed();
    }

    /// <summary>
    /// 绑定快捷键显示属性改变的回调，切换配置表/快捷键总开关时自动刷新
    /// </summary>
    public void AddDisplayListener (string actionName, System.Action<string> callback)
    {
        // An unknown action gets null at once and is not stored, so it will not be refreshed even
        // if an action of that name is registered later.
        if (!registeredActions.ContainsKey(actionName))
        {
            callback(null);
            return;
        }

        if (!displayChangedCallbacks.ContainsKey(actionName))
        {
            displayChangedCallbacks.Add(actionName, new System.Collections.Generic.List<System.Action<string>>());
        }

        var callbacks = displayChangedCallbacks[actionName];
        // Duplicate callbacks are ignored. Adding a listener does not push the current text, so
        // callers read GetDisplayText for the initial value.
        if (!callbacks.Contains(callback))
        {
            callbacks.Add(callback);
        }
    }

    /// <summary>
    /// 解绑快捷键显示属性改变的回调
    /// </summary>
    public void RemoveDisplayListener (string actionName, System.Action<string> callback)
    {
        // Nothing is removed once the action is no longer registered. UnregisterKeyAction drops
        // the whole list in that case.
        if (!registeredActions.ContainsKey(actionName) || !displayChangedCallbacks.ContainsKey(actionName))
        {
            return;
        }

        displayChangedCallbacks[actionName].Remove(callback);
    }

    private System.Collections.Generic.Dictionary<
        string,
        System.Collections.Generic.List<System.Action<bool>>> GetCallbackTable (
            InputEventType eventType)
    {
        // An unrecognised event type maps to null, which makes AddInputListener and
        // RemoveInputListener do nothing.
        return eventType switch
        {
            InputEventType.Start => startedCallbacks,
            InputEventType.Performed => performedCallbacks,
            InputEventType.Canceled => canceledCallbacks,
            _ => null
        };
    }

    [LuaExportWhiteListAttribute]
    public void AddInputListener (
        string actionName,
        InputEventType eventType,
        System.Action<bool> callback
    )
    {
        var callbackTable = GetCallbackTable(eventType);
        if (callbackTable == null)
        {
            return;
        }
        // Unlike AddDisplayListener, this accepts names that are not registered yet. The callbacks
        // fire once an action with that name raises events. An empty list is created even for a
        // null callback.
        if (!callbackTable.ContainsKey(actionName))
        {
            callbackTable.Add(actionName, new System.Collections.Generic.List<System.Action<bool>>());
        }

        var callbacks = callbackTable[actionName];
        if (callback != null && !callbacks.Contains(callback))
        {
            callbacks.Add(callback);
        }
    }

    [LuaExportWhiteListAttribute]
    public void RemoveInputListener (
        string actionName,
        InputEventType eventType,
        System.Action<bool> callback
    )
    {
        var callbackTable = GetCallbackTable(eventType);
        if (callbackTable == null)
        {
            return;
        }
        if (callbackTable.TryGetValue(actionName, out var callbacks))
        {
            callbacks.Remove(callback);
        }
    }
    /// <summary>
    /// TMPro输入框焦点变化回调
    /// </summary>
    private void OnInputFieldFocusChanged (bool focused)
    {
        // A log line is written only when focus actually changes.
        if (isInputFieldFocused != focused)
        {
            UnityEngine.Debug.Log(
                $"[RecoveryInputTrace] kind=input-field-focus" +
                $" frame={UnityEngine.Time.frameCount}" +
                $" previous={isInputFieldFocused}" +
                $" requested={focused}" +
                $" capturingKey={isCapturingKey}");
        }

        // Held inputs are canceled before the flag flips, so the cancel passes CanHandleShortcut.
        // During key capture CanHandleShortcut is already false, so this step is skipped.
        if (CanHandleShortcut && focused)
        {
            CancelActiveInputs();
        }
        isInputFieldFocused = focused;
    }

    [LuaExportWhiteListAttribute]
    public void BeginEdit ()
    {
        // Does nothing if a session is open, so calling it twice keeps the edits already made.
        if (editingConfigList != null)
        {
            return;
        }
        // The JSON round trip makes a deep copy, so edits never touch currentConfigList until
        // ApplyEdit.
        var json = UnityEngine.JsonUtility.ToJson(currentConfigList);
        editingConfigList = UnityEngine.JsonUtility.FromJson<InputActionConfigList>(json)
                 ?? new InputActionConfigList();

        // While editing, a pointer press cancels key capture through OnPointerProgress. EndEdit
        // unsubscribes from whichever input module is current at that time.
        if (UnityEngine.EventSystems.EventSystem.current)
        {
            UnityEngine.EventSystems.EventSystem.current.currentInputModule
                .OnPointerProgress += OnPointerProgress;
        }
    }

    [LuaExportWhiteListAttribute]
    public string ApplyEdit ()
    {
        // Reads editingConfigList, so this belongs between BeginEdit and EndEdit. The session
        // stays open afterwards.
        var json = UnityEngine.JsonUtility.ToJson(editingConfigList);
        currentConfigList = UnityEngine.JsonUtility.FromJson<InputActionConfigList>(json);

        foreach (var config in currentConfigList.configs)
        {
            // Every config is reapplied, not only the changed ones.
            Obf_fn(config);
        }
        return UnityEngine.JsonUtility.ToJson(currentConfigList);
    }

    [LuaExportWhiteListAttribute]
    public void ResetEdit ()
    {
        // Throws away unapplied edits by cloning the current list again.
        var json = UnityEngine.JsonUtility.ToJson(currentConfigList);
        editingConfigList = UnityEngine.JsonUtility.FromJson<InputActionConfigList>(json)
                 ?? new InputActionConfigList();
    }

    [LuaExportWhiteListAttribute]
    public void EndEdit ()
    {
        // Closing the session does not apply anything; unapplied edits are lost.
        editingConfigList = null;

        if (UnityEngine.EventSystems.EventSystem.current)
        {
            UnityEngine.EventSystems.EventSystem.current.currentInputModule
                .OnPointerProgress -= OnPointerProgress;
        }
    }
    // 捕获输入按键
    [LuaExportWhiteListAttribute]
    public void StartKeyCapture (
        string actionName,
        System.Action<string, int, string> callback)
    {
        if (fixedActionNames.Contains(actionName))
        {
            HappyEngine.GS_Debug.LogError($"固定键 [{actionName}] 不允许重绑定");
            return;
        }

        // Held inputs are canceled while CanHandleShortcut is still true, and the scheme map is
        // disabled so the key being pressed does not trigger actions. Actions from
        // RegisterKeyAction stay enabled, but their callbacks are gated once isCapturingKey is
        // true.
        capturingActionName = actionName;
        keyCaptureCallback = callback;
        if (CanHandleShortcut)
        {
            CancelActiveInputs();
        }
        if (currentSchemeMap != null)
        {
            currentSchemeMap.Disable();
        }
        UnityEngine.Debug.Log(
            $"[RecoveryInputTrace] kind=key-capture" +
            $" frame={UnityEngine.Time.frameCount}" +
            $" state=started" +
            $" action={actionName}");
        isCapturingKey = true;
    }

    public void StopKeyCapture ()
    {
        // Clears the callback, so a later cancel reaches nobody. pressedModifiers is emptied for
        // the next capture, and the scheme map is enabled again.
        capturingActionName = null;
        keyCaptureCallback = null;
        UnityEngine.Debug.Log(
            $"[RecoveryInputTrace] kind=key-capture" +
            $" frame={UnityEngine.Time.frameCount}" +
            $" state=stopped");
        isCapturingKey = false;
        pressedModifiers.Clear();
        if (currentSchemeMap != null)
        {
            currentSchemeMap.Enable();
        }
    }

    /// <summary>
    /// Left and right Alt, Ctrl and Shift map to the combined control, so LeftCtrl and RightCtrl
    /// both give ctrlKey. Other keys, Meta included, use their own control.
    /// </summary>
    private UnityEngine.InputSystem.Controls.ButtonControl GetButtonControl (UnityEngine.InputSystem.Key key)
    {
        return key switch
        {
            UnityEngine.InputSystem.Key.LeftAlt
                or UnityEngine.InputSystem.Key.RightAlt =>
                UnityEngine.InputSystem.Keyboard.current.altKey,
            UnityEngine.InputSystem.Key.LeftCtrl
                or UnityEngine.InputSystem.Key.RightCtrl =>
                UnityEngine.InputSystem.Keyboard.current.ctrlKey,
            UnityEngine.InputSystem.Key.LeftShift
                or UnityEngine.InputSystem.Key.RightShift =>
                UnityEngine.InputSystem.Keyboard.current.shiftKey,
            _ => UnityEngine.InputSystem.Keyboard.current[key]
        };
    }

    /// <summary>
    /// The callback gets a null key, the reason and a null third value before StopKeyCapture clears
    /// it. Reason 1 comes from Escape or a pointer press, 2 from more than two modifiers, and 3
    /// from releasing a modifier.
    /// </summary>
    private void CancelKeyCapture (int reason)
    {
        keyCaptureCallback?.Invoke(null, reason, null);
        StopKeyCapture();
    }

    /// <summary>
    /// 交换两个快捷键绑定名
    /// </summary>
    /// <param name="nameA">快捷键绑定名 A</param>
    /// <param name="nameB">快捷键绑定名 B</param>
    [LuaExportWhiteListAttribute]
    public void SwapBindings (string nameA, string nameB)
    {
        // Either name being fixed blocks the whole swap.
        if (fixedActionNames.Contains(nameA) || fixedActionNames.Contains(nameB))
        {
            HappyEngine.GS_Debug.LogError($"固定键不允许交换绑定: [{nameA}] <-> [{nameB}]");
            return;
        }

        InputActionConfig configA = null,
                          configB = null;
        // Matches are cloned through JSON so that renaming them below does not alter list entries.
        // If a name appears more than once, the last match wins.
        foreach (var config in editingConfigList.configs)
        {
            if (config.actionName == nameA)
            {
                configA = UnityEngine.JsonUtility.FromJson<InputActionConfig>(
                    UnityEngine.JsonUtility.ToJson(config));
            }
            else if (config.actionName == nameB)
            {
                configB = UnityEngine.JsonUtility.FromJson<InputActionConfig>(
                    UnityEngine.JsonUtility.ToJson(config));
            }
        }

        if (configA == null)
        {
            // Names missing from the editing list fall back to Obf_Un. When either is still null,
            // the swap is abandoned.
            configA = Obf_Un(nameA);
        }
        if (configB == null)
        {
            configB = Obf_Un(nameB);
        }
        if (configA == null || configB == null)
        {
            HappyEngine.GS_Debug.LogError("未找到快捷键配置");
            return;
        }

        // The clones trade names. For example, A = {Jump, Space} and B = {Dash, Q} become B =
        // {Jump, Q} and A = {Dash, Space}. The loop then gives the Jump entry Q and the Dash entry
        // Space.
        string originalNameB = configB.actionName;
        configB.actionName = configA.actionName;
        configA.actionName = originalNameB;
        bool foundA = false,
             foundB = false;
        foreach (var config in editingConfigList.configs)
        {
            if (config.actionName == nameA)
            {
                config.keyCode = configB.keyCode;
                config.modifiers = configB.modifiers;
                foundA = true;
                continue;
            }
            if (config.actionName == nameB)
            {
                config.keyCode = configA.keyCode;
                config.modifiers = configA.modifiers;
                foundB = true;
                continue;
            }
        }
        // A name that had no entry gets the renamed clone appended, which already carries the
        // other side's keys. The change lives only in the editing list until ApplyEdit.
        if (!foundA)
        {
            editingConfigList.configs.Add(configB);
        }
        if (!foundB)
        {
            editingConfigList.configs.Add(configA);
        }
    }

    private void OnPointerProgress (
        UnityEngine.EventSystems.IButtonState buttonState,
        UnityEngine.EventSystems.BaseEventData eventData)
    {
        // Any pointer button pressed during capture cancels it with reason 1.
        if (!buttonState.wasPressedThisFrame || !isCapturingKey)
        {
            return;
        }
        CancelKeyCapture(1);
    }

    /// <summary>
    /// Holds the modifiers seen during the current capture, in press order. They are sorted only
    /// just before being reported.
    /// </summary>
    private System.Collections.Generic.List<UnityEngine.InputSystem.Key> pressedModifiers = new System.Collections.Generic.List<UnityEngine.InputSystem.Key>();

    /// <summary>
    /// Meta keys are tracked as modifiers here as well, even though GetButtonControl does not merge
    /// their left and right sides.
    /// </summary>
    private readonly System.Collections.Generic.List<UnityEngine.InputSystem.Key> modifierKeys =
        new System.Collections.Generic.List<UnityEngine.InputSystem.Key>
        {
            UnityEngine.InputSystem.Key.LeftShift,
            UnityEngine.InputSystem.Key.RightShift,
            UnityEngine.InputSystem.Key.LeftCtrl,
            UnityEngine.InputSystem.Key.RightCtrl,
            UnityEngine.InputSystem.Key.LeftAlt,
            UnityEngine.InputSystem.Key.RightAlt,
            UnityEngine.InputSystem.Key.LeftMeta,
            UnityEngine.InputSystem.Key.RightMeta
        };

    private void UpdateKeyCapture ()
    {
        if (!isCapturingKey)
        {
            return;
        }
        var keyboard = UnityEngine.InputSystem.Keyboard.current;
        if (keyboard == null)
        {
            return;
        }

        // Modifiers are checked first each frame. Pressing a third distinct one cancels with
        // reason 2, for example holding LeftCtrl and LeftShift and then pressing LeftAlt.
        // Releasing a tracked modifier before a main key cancels with reason 3, so the combination
        // must stay held.
        foreach (var modifier in modifierKeys)
        {
            var control = keyboard[modifier];
            if (control == null)
            {
                continue;
            }
            if (control.wasPressedThisFrame && !pressedModifiers.Contains(modifier))
            {
                pressedModifiers.Add(modifier);
                if (pressedModifiers.Count > 2)
                {
                    CancelKeyCapture(2);
                    return;
                }
            }
            if (control.wasReleasedThisFrame && pressedModifiers.Contains(modifier))
            {
                pressedModifiers.Remove(modifier);
                CancelKeyCapture(3);
                return;
            }
        }

        // The first non-modifier key in allKeys order that was pressed this frame is taken, and
        // the rest are ignored. Escape cancels instead of binding.
        foreach (var keyControl in keyboard.allKeys)
        {
            if (modifierKeys.Contains(keyControl.keyCode))
            {
                continue;
            }
            if (keyControl.wasPressedThisFrame)
            {
                var key = keyControl.keyCode;
                if (key == UnityEngine.InputSystem.Key.Escape)
                {
                    CancelKeyCapture(1);
                    return;
                }
                // Sorting by Key enum value makes Shift then Ctrl and Ctrl then Shift report the
                // same order.
                pressedModifiers.Sort();
                Obf_Sn(key, pressedModifiers);
                return;
            }
        }
    }

    [LuaExportWhiteListAttribute]
    public void RegisterKeyAction (string actionName, string keyName)
    {
        // Empty names and names already in keyActions are ignored, so registering a name twice
        // keeps the first binding.
        if (string.IsNullOrEmpty(actionName))
        {
            return;
        }

        if (keyActions.ContainsKey(actionName))
        {
            return;
        }

        // Uses the lowercased key name as the control path, so "Space" becomes "<Keyboard>/space".
        var bindingPath = $"<Keyboard>/{keyName.ToString().ToLower()}";
        UnityEngine.InputSystem.InputAction action =
            new UnityEngine.InputSystem.InputAction(actionName, UnityEngine.InputSystem.InputActionType.Button, bindingPath);

        // The action is enabled at once and is separate from the scheme map, so StartKeyCapture's
        // Disable does not reach it.
        action.Enable();

        // Each lambda captures actionName, so all three events route through the shared
        // dispatchers keyed by that name.
        action.started += context => OnActionStarted(actionName, context);
        action.performed += context => OnActionPerformed(actionName, context);
        action.canceled += context => OnActionCanceled(actionName, context);

        keyActions[actionName] = action;

        // A scheme action already registered under this name keeps its place, so IsActionPressed
        // queries the scheme action. Both still raise events to the same callbacks.
        if (!registeredActions.ContainsKey(actionName))
        {
            registeredActions[actionName] = action;
        }
    }

    [LuaExportWhiteListAttribute]
    public void UnregisterKeyAction (string actionName)
    {
        // Removes the registeredActions entry and every listener for the name, even when the
        // registered action came from the scheme map and not from RegisterKeyAction.
        if (keyActions.TryGetValue(actionName, out var action))
        {
            action.Disable();
            action.Dispose();
            keyActions.Remove(actionName);
        }

        if (registeredActions.ContainsKey(actionName))
        {
            registeredActions.Remove(actionName);
        }

        if (startedCallbacks.ContainsKey(actionName))
        {
            startedCallbacks.Remove(actionName);
        }

        if (performedCallbacks.ContainsKey(actionName))
        {
            performedCallbacks.Remove(actionName);
        }

        if (canceledCallbacks.ContainsKey(actionName))
        {
            canceledCallbacks.Remove(actionName);
        }

        if (displayChangedCallbacks.ContainsKey(actionName))
        {
            displayChangedCallbacks.Remove(actionName);
        }
    }

    private void DisposeKeyActions ()
    {
        foreach (var pair in keyActions)
        {
            var action = pair.Value;
            if (action != null)
            {
                action.Disable();
                action.Dispose();
            }
        }
        keyActions.Clear();
    }

    /// <summary>
    /// Any-input listeners are handled before key capture within a frame.
    /// </summary>
    void Update ()
    {
        InvokeAnyInputCallbacks();
        UpdateKeyCapture();
    }
    private void InvokeAnyInputCallbacks ()
    {
        if (anyInputCallbacks.Count <= 0)
        {
            return;
        }
        if (!IsAnyInputPressed())
        {
            return;
        }
        // Callbacks must not add or remove any-input listeners synchronously, because a List
        // throws when changed during enumeration.
        foreach (var callback in anyInputCallbacks)
        {
            callback();
        }
    }

    private bool IsAnyInputPressed ()
    {
        // Desktop counts any keyboard key or the left, right or middle mouse button; other
        // platforms count only new touches. Gamepads are never checked here.
        if (IsDesktopPlatform())
        {
            if (UnityEngine.InputSystem.Keyboard.current != null &&
                UnityEngine.InputSystem.Keyboard.current.anyKey.wasPressedThisFrame)
            {
                return true;
            }
            if (UnityEngine.InputSystem.Mouse.current != null)
            {
                if (UnityEngine.InputSystem.Mouse.current.leftButton.wasPressedThisFrame ||
                    UnityEngine.InputSystem.Mouse.current.rightButton.wasPressedThisFrame ||
                    UnityEngine.InputSystem.Mouse.current.middleButton.wasPressedThisFrame)
                {
                    return true;
                }
            }
        }
        else
        {
            if (UnityEngine.InputSystem.Touchscreen.current != null)
            {
                return UnityEngine.InputSystem.Touchscreen.current.touches
                    .Any(touch => touch.press.wasPressedThisFrame);
            }
        }
        return false;
    }

    /// <summary>
    /// Editors count as desktop, so touch input is not considered when running in the editor.
    /// </summary>
    private bool IsDesktopPlatform ()
    {
        return UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer ||
               UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor ||
               UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer ||
               UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXEditor ||
               UnityEngine.Application.platform == UnityEngine.RuntimePlatform.LinuxPlayer ||
               UnityEngine.Application.platform == UnityEngine.RuntimePlatform.LinuxEditor;
    }

    [LuaExportWhiteListAttribute]
    public void AddAnyInputListener (System.Action callback)
    {
        // Null callbacks and duplicates are ignored.
        if (callback == null)
        {
            return;
        }
        if (!anyInputCallbacks.Contains(callback))
        {
            anyInputCallbacks.Add(callback);
        }
    }

    [LuaExportWhiteListAttribute]
    public void RemoveAnyInputListener (System.Action callback)
    {
        if (callback == null)
        {
            return;
        }
        if (anyInputCallbacks.Contains(callback))
        {
            anyInputCallbacks.Remove(callback);
        }
    }

    /// <summary>
    /// Decides whether display listeners receive text or null. The action dispatch methods do not
    /// read it.
    /// </summary>
    private bool isShortcutEnabled = true;

    /// <summary>
    /// 快捷键配置表
    /// </summary>
    private InputActionConfigList currentConfigList;

    /// <summary>
    /// 临时修改的快捷键配置表
    /// </summary>
    private InputActionConfigList editingConfigList;

    /// <summary>
    /// 是否正在监听按键输入
    /// </summary>
    private bool isCapturingKey = false;

    private bool reservedFlag;

    /// <summary>
    /// 正在监听输入按键的操作名
    /// </summary>
    private string capturingActionName = null;

    /// <summary>
    /// 监听按键的回调
    /// </summary>
    private System.Action<string, int, string> keyCaptureCallback = null;

    private static readonly string SchemeDefault = "RO3";
    private static readonly string SchemeFashion = "RO3_Fashion";
    private static readonly string SchemeOldSchool = "RO3_OldSchool";
    private static readonly string SchemeFixed = "RO3_Fixed";
    private static readonly string SchemeCurrent = "RO3Current";

    /// <summary>
    /// The four persistent maps are disposed in OnDestroy along with the scheme.
    /// </summary>
    private UnityEngine.InputSystem.InputActionMap persistentActionMapA;

    private UnityEngine.InputSystem.InputActionMap persistentActionMapB;

    private UnityEngine.InputSystem.InputActionMap persistentActionMapC;

    private UnityEngine.InputSystem.InputActionMap persistentActionMapD;

    /// <summary>
    /// The active map, whose action names are placed in registeredActions and bindingDisplayTexts.
    /// It is disabled while a key is being captured.
    /// </summary>
    private UnityEngine.InputSystem.InputActionMap currentSchemeMap;

    /// <summary>
    /// ApplyScheme passes this list or defaultSchemeMaps to Obf_Bn, depending on useAlternate.
    /// </summary>
    private System.Collections.Generic.List<UnityEngine.InputSystem.InputActionMap> alternateSchemeMaps;

    private System.Collections.Generic.List<UnityEngine.InputSystem.InputActionMap> defaultSchemeMaps;

    /// <summary>
    /// 不允许重绑的KeyBind名
    /// </summary>
    private System.Collections.Generic.HashSet<string> fixedActionNames = new System.Collections.Generic.HashSet<string>();

    /// <summary>
    /// 输入动作名 -> 绑定显示文本
    /// </summary>
    private System.Collections.Generic.Dictionary<string, string> bindingDisplayTexts =
        new System.Collections.Generic.Dictionary<string, string>();

    /// <summary>
    /// 所有注册到事件处理器的输入动作
    /// </summary>
    private System.Collections.Generic.Dictionary<
        string,
        UnityEngine.InputSystem.InputAction> registeredActions =
        new System.Collections.Generic.Dictionary<string, UnityEngine.InputSystem.InputAction>();

    /// <summary>
    /// 已注册按下回调的输入映射字典
    /// </summary>
    private System.Collections.Generic.Dictionary<string,
        System.Collections.Generic.List<System.Action<bool>>> startedCallbacks =
        new System.Collections.Generic.Dictionary<string,
            System.Collections.Generic.List<System.Action<bool>>>();

    /// <summary>
    /// 已注册执行回调的输入映射字典
    /// </summary>
    private System.Collections.Generic.Dictionary<string,
        System.Collections.Generic.List<System.Action<bool>>> performedCallbacks =
        new System.Collections.Generic.Dictionary<string,
            System.Collections.Generic.List<System.Action<bool>>>();

    /// <summary>
    /// 已注册取消回调的输入映射字典
    /// </summary>
    private System.Collections.Generic.Dictionary<
        string,
        System.Collections.Generic.List<System.Action<bool>>> canceledCallbacks =
        new System.Collections.Generic.Dictionary<
            string,
            System.Collections.Generic.List<System.Action<bool>>>();

    /// <summary>
    /// 输入动作名 -> 快捷键显示属性改变的回调
    /// </summary>
    private System.Collections.Generic.Dictionary<
        string,
        System.Collections.Generic.List<System.Action<string>>> displayChangedCallbacks =
        new System.Collections.Generic.Dictionary<
            string,
            System.Collections.Generic.List<System.Action<string>>>();

    /// <summary>
    /// 有任意输入按下时调用的方法
    /// </summary>
    private System.Collections.Generic.List<System.Action> anyInputCallbacks =
        new System.Collections.Generic.List<System.Action>();

    /// <summary>
    /// 通用按键绑定操作集合
    /// </summary>
    private System.Collections.Generic.Dictionary<string,
        UnityEngine.InputSystem.InputAction> keyActions =
        new System.Collections.Generic.Dictionary<string,
            UnityEngine.InputSystem.InputAction>();

    [LuaExportWhiteListAttribute]
    public static System.Func<string,bool> KeyPressedChecker = null;

    /// <summary>
    /// Serializable so JsonUtility can round-trip it. keyCode and modifiers are strings as supplied
    /// by the caller, and modifiers may be null.
    /// </summary>
    [System.Serializable]
    public class InputActionConfig
    {
        public string actionName;
        public string keyCode;
        public string[] modifiers;
    }

    [System.Serializable]
    public class InputActionConfigList
    {
        public System.Collections.Generic.List<InputActionConfig> configs;
        /// <summary>
        /// Gives default-constructed lists a non-null configs, which SetBinding and SwapBindings
        /// iterate and append to.
        /// </summary>
        public InputActionConfigList ()
        {
            configs =
                new System.Collections.Generic.List<InputActionConfig>();
        }
    }

    /// <summary>
    /// Modifiers resolve to the combined control's path through GetButtonControl. Keyboard.current
    /// has to exist.
    /// </summary>
    private string GetKeyControlPath (UnityEngine.InputSystem.Key key)
    {
        return GetButtonControl(key).path;
    }
}
