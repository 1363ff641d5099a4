using System.Linq;

public partial class InputSystemManager
{
    /// <summary>
    /// 当前方案的来源动作表（后面的表覆盖前面的同名动作）
    /// </summary>
    private System.Collections.Generic.List<UnityEngine.InputSystem.InputActionMap> currentSchemeSource;

    /// <summary>
    /// 用户输入是否正被处理（未在监听按键且未在输入文字）；LC_WorldManager 以此判断能否处理输入
    /// </summary>
    public bool userActive => CanHandleShortcut;

    /// <summary>
    /// 世界开始屏蔽输入前调用：仍按着的输入立即收到取消回调，与输入框获得焦点时相同
    /// </summary>
    public void SkipHandlingEvent ()
    {
        CancelActiveInputs();
    }

    /// <summary>
    /// Runs once both assets are there. The asset's maps are copied: RO3 is shared by both schemes,
    /// RO3_Fashion completes the default one and RO3_OldSchool the alternate one, and RO3_Fixed holds
    /// the fixed keys, which stay enabled and cannot be rebound. The default scheme is then applied.
    /// </summary>
    private void Obf_bn ()
    {
        TMPro.TMP_InputField.onFocusChanged -= OnInputFieldFocusChanged;
        TMPro.TMP_InputField.onFocusChanged += OnInputFieldFocusChanged;
        if (keyDisplayMappingAsset == null)
        {
            HappyEngine.GS_Debug.LogError($"按键显示映射加载失败: {displayMappingAssetName}");
        }
        if (defaultSetting == null)
        {
            HappyEngine.GS_Debug.LogError($"按键配置加载失败: {actionAssetName}");
            return;
        }

        persistentActionMapA = defaultSetting.FindActionMap(SchemeDefault)?.Clone();
        persistentActionMapB = defaultSetting.FindActionMap(SchemeFashion)?.Clone();
        persistentActionMapC = defaultSetting.FindActionMap(SchemeOldSchool)?.Clone();
        persistentActionMapD = defaultSetting.FindActionMap(SchemeFixed)?.Clone();
        defaultSchemeMaps = new[] { persistentActionMapA, persistentActionMapB }.Where(map => map != null).ToList();
        alternateSchemeMaps = new[] { persistentActionMapA, persistentActionMapC }.Where(map => map != null).ToList();

        if (persistentActionMapD != null)
        {
            foreach (var action in persistentActionMapD.actions)
            {
                fixedActionNames.Add(action.name);
                RegisterSchemeAction(action);
            }
            persistentActionMapD.Enable();
        }

        ApplyScheme(false);
    }

    /// <summary>
    /// Builds the current scheme map from the given maps, a later map's action replacing an earlier
    /// one of the same name (fixed keys are left out), applies the custom bindings in the JSON on top
    /// and enables the map, unless a key capture keeps it disabled.
    /// </summary>
    private void Obf_Bn (
        System.Collections.Generic.List<UnityEngine.InputSystem.InputActionMap> maps,
        string customJson)
    {
        currentConfigList = UnityEngine.JsonUtility.FromJson<InputActionConfigList>(customJson) ??
                            new InputActionConfigList();
        currentSchemeSource = maps;
        if (maps == null)
        {
            HappyEngine.GS_Debug.LogError("输入配置尚未初始化");
            return;
        }

        currentSchemeMap = new UnityEngine.InputSystem.InputActionMap(SchemeCurrent);
        for (int i = maps.Count - 1; i >= 0; i--)
        {
            foreach (var action in maps[i].actions)
            {
                if (fixedActionNames.Contains(action.name) || currentSchemeMap.FindAction(action.name) != null)
                {
                    continue;
                }
                var copy = UnityEngine.InputSystem.InputActionSetupExtensions.AddAction(
                    currentSchemeMap, action.name, action.type);
                foreach (var binding in action.bindings)
                {
                    UnityEngine.InputSystem.InputActionSetupExtensions.AddBinding(copy, binding);
                }
                RegisterSchemeAction(copy);
            }
        }

        foreach (var config in currentConfigList.configs)
        {
            Obf_fn(config);
        }
        if (!isCapturingKey)
        {
            currentSchemeMap.Enable();
        }
    }

    /// <summary>
    /// The strings of an action's bindings: a binding's path, or a composite's part paths joined by "+".
    /// </summary>
    private System.Collections.Generic.List<string> Obf_Cn (UnityEngine.InputSystem.InputAction action)
    {
        var result = new System.Collections.Generic.List<string>();
        var bindings = action.bindings;
        for (int i = 0; i < bindings.Count; i++)
        {
            if (bindings[i].isComposite)
            {
                var parts = GetCompositeParts(action, i);
                result.Add(string.Join("+", parts.Select(part => part.effectivePath)));
                i += parts.Count;
            }
            else if (!bindings[i].isPartOfComposite)
            {
                result.Add(bindings[i].effectivePath);
            }
        }
        return result;
    }

    /// <summary>
    /// Replaces the bindings of the config's action in the current scheme with its key, held with up
    /// to two modifiers (an empty key leaves the action unbound), and refreshes its display text.
    /// </summary>
    private void Obf_fn (InputActionConfig config)
    {
        var action = currentSchemeMap?.FindAction(config.actionName);
        if (action == null)
        {
            UnityEngine.Debug.LogWarning($"当前方案没有输入动作 [{config.actionName}]");
            return;
        }

        // Bindings change only while the map is disabled; disabling cancels what is held.
        bool wasEnabled = currentSchemeMap.enabled;
        currentSchemeMap.Disable();
        while (action.bindings.Count > 0)
        {
            UnityEngine.InputSystem.InputActionSetupExtensions.ChangeBinding(action, 0).Erase();
        }
        var modifiers = config.modifiers ?? new string[0];
        if (!string.IsNullOrEmpty(config.keyCode))
        {
            if (modifiers.Length == 0)
            {
                UnityEngine.InputSystem.InputActionSetupExtensions.AddBinding(action, config.keyCode);
            }
            else if (modifiers.Length == 1)
            {
                UnityEngine.InputSystem.InputActionSetupExtensions.AddCompositeBinding(action, "OneModifier")
                    .With("Modifier", modifiers[0])
                    .With("Binding", config.keyCode);
            }
            else
            {
                UnityEngine.InputSystem.InputActionSetupExtensions.AddCompositeBinding(action, "TwoModifiers")
                    .With("Modifier1", modifiers[0])
                    .With("Modifier2", modifiers[1])
                    .With("Binding", config.keyCode);
            }
        }
        if (wasEnabled)
        {
            currentSchemeMap.Enable();
        }

        bindingDisplayTexts[action.name] = GetBindingDisplayText(action);
        System.Collections.Generic.List<System.Action<string>> callbacks;
        if (displayChangedCallbacks.TryGetValue(action.name, out callbacks))
        {
            var displayText = isShortcutEnabled ? GetDisplayText(action.name) : null;
            foreach (var callback in callbacks.ToArray())
            {
                callback(displayText);
            }
        }
    }

    /// <summary>
    /// The default config of an action: its first binding in the maps of the current scheme, or null
    /// when the scheme has no such action.
    /// </summary>
    private InputActionConfig Obf_Un (string actionName)
    {
        if (currentSchemeSource == null)
        {
            return null;
        }
        for (int i = currentSchemeSource.Count - 1; i >= 0; i--)
        {
            var action = currentSchemeSource[i].FindAction(actionName);
            if (action != null)
            {
                var parts = GetFirstBindingParts(action);
                var binding = parts.LastOrDefault(part => !IsModifierPart(part));
                return new InputActionConfig()
                {
                    actionName = action.name,
                    keyCode = binding.effectivePath,
                    modifiers = parts.Where(IsModifierPart).Select(part => part.effectivePath).ToArray()
                };
            }
        }
        return null;
    }

    /// <summary>
    /// Finishes a key capture with its key and sorted modifiers, as control paths: while editing the
    /// binding goes into the editing list, otherwise it is applied at once. The callback gets the key,
    /// reason 0 and the display text, then capturing stops.
    /// </summary>
    private void Obf_Sn (
        UnityEngine.InputSystem.Key key,
        System.Collections.Generic.List<UnityEngine.InputSystem.Key> modifiers)
    {
        string keyCode = GetKeyControlPath(key);
        string[] modifierCodes = modifiers.Select(GetKeyControlPath).Distinct().ToArray();
        if (editingConfigList != null)
        {
            var config = editingConfigList.configs.FirstOrDefault(item => item.actionName == capturingActionName);
            if (config == null)
            {
                config = new InputActionConfig() { actionName = capturingActionName };
                editingConfigList.configs.Add(config);
            }
            config.keyCode = keyCode;
            config.modifiers = modifierCodes;
        }
        else
        {
            SetBinding(capturingActionName, keyCode, modifierCodes);
        }

        string displayText = string.Join("+", modifierCodes.Append(keyCode).Select(GetControlDisplayName));
        keyCaptureCallback?.Invoke(keyCode, 0, displayText);
        StopKeyCapture();
    }

    private void RegisterSchemeAction (UnityEngine.InputSystem.InputAction action)
    {
        string actionName = action.name;
        action.started += context => OnActionStarted(actionName, context);
        action.performed += context => OnActionPerformed(actionName, context);
        action.canceled += context => OnActionCanceled(actionName, context);
        registeredActions[actionName] = action;
        bindingDisplayTexts[actionName] = GetBindingDisplayText(action);
    }

    private static System.Collections.Generic.List<UnityEngine.InputSystem.InputBinding> GetCompositeParts (
        UnityEngine.InputSystem.InputAction action, int compositeIndex)
    {
        var parts = new System.Collections.Generic.List<UnityEngine.InputSystem.InputBinding>();
        for (int i = compositeIndex + 1; i < action.bindings.Count && action.bindings[i].isPartOfComposite; i++)
        {
            parts.Add(action.bindings[i]);
        }
        return parts;
    }

    /// <summary>
    /// The first binding of an action as a list: the binding itself, or a composite's parts.
    /// </summary>
    private static System.Collections.Generic.List<UnityEngine.InputSystem.InputBinding> GetFirstBindingParts (
        UnityEngine.InputSystem.InputAction action)
    {
        for (int i = 0; i < action.bindings.Count; i++)
        {
            if (action.bindings[i].isComposite)
            {
                return GetCompositeParts(action, i);
            }
            if (!action.bindings[i].isPartOfComposite)
            {
                return new System.Collections.Generic.List<UnityEngine.InputSystem.InputBinding> { action.bindings[i] };
            }
        }
        return new System.Collections.Generic.List<UnityEngine.InputSystem.InputBinding>();
    }

    private static bool IsModifierPart (UnityEngine.InputSystem.InputBinding part)
    {
        return part.name != null && part.name.StartsWith("Modifier", System.StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The display text of an action's first binding, such as "Ctrl+A", or null when it has none.
    /// </summary>
    private string GetBindingDisplayText (UnityEngine.InputSystem.InputAction action)
    {
        var parts = GetFirstBindingParts(action);
        if (parts.Count == 0)
        {
            return null;
        }
        return string.Join("+", parts.Select(part => GetControlDisplayName(part.effectivePath)));
    }

    /// <summary>
    /// The text the display mapping gives a control path, or else the control's name capitalised
    /// ("/Keyboard/ctrl" gives "Ctrl").
    /// </summary>
    private string GetControlDisplayName (string controlPath)
    {
        var displayName = keyDisplayMappingAsset != null ? keyDisplayMappingAsset.GetDisplayName(controlPath) : null;
        if (displayName != null || string.IsNullOrEmpty(controlPath))
        {
            return displayName;
        }
        var controlName = controlPath.Substring(controlPath.LastIndexOf('/') + 1);
        return controlName.Length == 0 ? controlName : char.ToUpperInvariant(controlName[0]) + controlName.Substring(1);
    }
}
