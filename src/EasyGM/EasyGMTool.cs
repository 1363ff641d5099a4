/*
 * Shows an in-game IMGUI window that lists methods marked with GMCommandAttribute, lets the user
 * edit their parameters, and invokes them by reflection. Start first registers types through
 * GMRegistry, then CollectCommands builds one group per declaring type, with a default value for
 * each parameter; this must happen before anything is drawn. On each OnGUI pass the window is
 * drawn: DrawCommandList re-runs FilterCommands against the search text, and DrawCommandDetail
 * edits the selected command's ParamValues in place. ExecuteCommand converts those stored values
 * to the method's parameter types and calls the method on the target that was resolved at
 * collection time. A static type list, filled by RegisterGMType, decides whether collection reads
 * only those types or scans every loaded assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace EasyGM
{
    /// <summary>
    /// This class is also a command source: GMRegistry registers it, so the attributed methods
    /// below appear under a group named after this class.
    /// </summary>
    public class EasyGMTool : MonoBehaviour
    {
        [GMCommand("测试命令", "这是一个测试用的GM命令，用于演示功能")]
        void TestCommand(
            [GMParam("是否显示消息", GMParamType.Bool)] bool showMessage,
            [GMParam("消息内容", GMParamType.String)] string message,
            [GMParam("重复次数", GMParamType.Int)] int repeatCount,
            [GMParam("间隔时间(秒)", GMParamType.Float)] float interval,
            [GMParam("消息类型", GMParamType.Selection, "普通", "警告", "错误")] int messageType
        ) {
            // When showMessage is false nothing is logged. Otherwise the message is logged
            // repeatCount times, so a count of zero or less also logs nothing.
            if (showMessage) {
                string[] typeNames = { "普通", "警告", "错误" };
                string typeName = typeNames[Mathf.Clamp(messageType, 0, typeNames.Length - 1)];

                for (int i = 0; i < repeatCount; i++) {
                    // The Selection parameter arrives as a zero-based index into its options, and
                    // a value outside 0 to 2 matches no case and logs nothing. For example,
                    // message "hi" with count 2 and type 1 logs two warnings, "[1] hi" and "[2]
                    // hi".
                    switch (messageType) {
                        case 0: // 普通
                            Debug.Log($"[{i + 1}] {message}");
                            break;
                        case 1: // 警告
                            Debug.LogWarning($"[{i + 1}] {message}");
                            break;
                        case 2: // 错误
                            Debug.LogError($"[{i + 1}] {message}");
                            break;
                    }
                }
            }
        }

        [GMCommand("物品选择示例", "演示Selection参数返回序号的用法，选择物品并输出对应的ID")]
        void ItemSelectionExample(
            [GMParam("选择物品", GMParamType.Selection, "药水", "剑", "盾", "弓箭")] int itemIndex
        ) {
            // 物品数据示例
            int[] itemIds = { 1001, 2002, 3003, 4004 };
            string[] itemNames = { "药水", "剑", "盾", "弓箭" };
            
            // The Selection index goes straight into both parallel arrays, so the third option
            // gives index 2 and ID 3003. Any index outside the array range takes the error branch.
            if (itemIndex >= 0 && itemIndex < itemIds.Length) {
                Debug.Log($"你选择了: {itemNames[itemIndex]}");
                Debug.Log($"物品序号: {itemIndex}");
                Debug.Log($"物品ID: {itemIds[itemIndex]}");
            } else {
                Debug.LogError("无效的物品选择");
            }
        }

        [GMCommand("测试Shader全量WarmUp", "点击执行测试Shader全量WarmUp")]
        void TestShaderWarmUp()
        {
            // Elapsed time is measured in unscaled real seconds around one synchronous warm-up
            // call on the singleton, so it covers only the work done inside that call.
            float time = Time.realtimeSinceStartup;
            HappyEngine.Base.Singleton<HappyEngine.Runtime.Resource.PreLoadBundleManager>.Instance.WarmUpShader();
            Debug.LogError($"WarmUpShader Use Time {Time.realtimeSinceStartup - time}s");
        }

        /// <summary>
        /// allGroups holds every collected command. filteredGroups is what the panels draw, and it
        /// is rebuilt from allGroups on every filter pass.
        /// </summary>
        private List<GMCategoryInfo> allGroups = new List<GMCategoryInfo>();
        private List<GMCategoryInfo> filteredGroups = new List<GMCategoryInfo>();
        /// <summary>
        /// Both indexes point into filteredGroups and that group's Commands, not into allGroups; -1
        /// means nothing is selected.
        /// </summary>
        private int selectedGroupIndex = -1;
        private int selectedCommandIndex = -1;
        private bool isVisible = true;
        private Vector2 groupScrollPosition;
        private Vector2 paramScrollPosition;
        /// <summary>
        /// This gap is kept above the window and, through ClampWindowRect, below it.
        /// </summary>
        private float windowMargin = 20f;
        private string searchText = "";

        private Rect windowRect;
        /// <summary>
        /// The screen height at which uiScale is 1; every size in the UI is multiplied by uiScale.
        /// </summary>
        private float referenceHeight = 600f;
        private float uiScale = 1f;

        /// <summary>
        /// These are created lazily on the first visible OnGUI pass because they copy from
        /// GUI.skin. The group, command and execute styles are then changed while drawing.
        /// </summary>
        private GUIStyle headerStyle, normalLabelStyle, descriptionStyle, hintStyle;
        private GUIStyle textFieldStyle, titleStyle, groupButtonStyle, commandButtonStyle, executeButtonStyle, closeButtonStyle;

        /// <summary>
        /// The list is static, so registrations made before any instance starts are seen by
        /// CollectCommands and shared by all instances.
        /// </summary>
        private static List<Type> registeredTypes = new List<Type>();

        public static void RegisterGMType(Type type)
        {
            // Duplicate registrations are ignored, so registering a type twice does not list its
            // commands twice.
            if (!registeredTypes.Contains(type))
            {
                registeredTypes.Add(type);
            }
        }

        public static void RegisterGMTypes(params Type[] types)
        {
            foreach (var type in types)
            {
                RegisterGMType(type);
            }
        }

        public static int GetRegisteredTypeCount()
        {
            return registeredTypes.Count;
        }

        void Awake()
        {
            // Scale is computed only once here, so later screen resizes change neither uiScale nor
            // styles already built.
            InitScale();
        }

        void Start()
        {
            // GMRegistry.Initialize must run before CollectCommands because it fills
            // registeredTypes; with an empty list, collection falls back to scanning every
            // assembly.
            InitWindowRect();
            GMRegistry.Initialize();
            CollectCommands();
            // The list starts with no filter, so every group shows before the first search pass.
            filteredGroups = new List<GMCategoryInfo>(allGroups);
        }

        void InitScale()
        {
            // For example, a 1080-pixel screen gives 1080 / 600 = 1.8, while a 400-pixel screen
            // gives about 0.67, which is raised to the 0.8 floor.
            uiScale = Screen.height / referenceHeight;
            uiScale = Mathf.Max(uiScale, 0.8f);
        }

        void InitWindowRect()
        {
            // On a 1920 x 1080 screen this gives width 1536, height 1040 and x 192, which centres
            // the window horizontally. The 600 x 400 floor can be larger than a small screen.
            float width = Screen.width * 0.8f;
            float height = Screen.height - windowMargin * 2;
            
            width = Mathf.Max(width, 600f);
            height = Mathf.Max(height, 400f);

            float x = (Screen.width - width) / 2f;
            windowRect = new Rect(x, windowMargin, width, height);
        }

        void ClampWindowRect()
        {
            // This runs on every visible OnGUI pass before GUI.Window, so a window dragged past
            // the left, top or right edge is pulled back.
            windowRect.x = Mathf.Max(0, windowRect.x);
            windowRect.y = Mathf.Max(0, windowRect.y);

            if (windowRect.x + windowRect.width > Screen.width)
                windowRect.x = Screen.width - windowRect.width;

            // Height only ever shrinks here: with y at 100 on a 1080 screen the limit is 960, and
            // moving the window back up does not restore the lost height.
            float maxHeight = Screen.height - windowRect.y - windowMargin;
            windowRect.height = Mathf.Min(windowRect.height, maxHeight);
        }

        void InitStyles()
        {
            // With uiScale at 1.8 these round to 25, 22 and 20.
            int largeFontSize = Mathf.RoundToInt(14f * uiScale);
            int mediumFontSize = Mathf.RoundToInt(12f * uiScale);
            int smallFontSize = Mathf.RoundToInt(11f * uiScale);

            headerStyle = new GUIStyle(GUI.skin.label) { fontStyle = FontStyle.Bold, fontSize = largeFontSize };
            normalLabelStyle = new GUIStyle(GUI.skin.label) { fontStyle = FontStyle.Normal, fontSize = largeFontSize };
            descriptionStyle = new GUIStyle(GUI.skin.label) { wordWrap = true, fontSize = mediumFontSize };
            hintStyle = new GUIStyle(GUI.skin.label) {
                alignment = TextAnchor.MiddleCenter,
                normal = { textColor = new Color(0.5f, 0.5f, 0.5f) },
                fontSize = smallFontSize
            };

            textFieldStyle = new GUIStyle(GUI.skin.textField) {
                fontSize = mediumFontSize,
                padding = new RectOffset(
                    Mathf.RoundToInt(5f * uiScale),
                    Mathf.RoundToInt(5f * uiScale),
                    Mathf.RoundToInt(5f * uiScale),
                    Mathf.RoundToInt(5f * uiScale)
                )
            };

            titleStyle = new GUIStyle(GUI.skin.label) {
                fontStyle = FontStyle.Bold,
                fontSize = largeFontSize,
                normal = { textColor = new Color(0.2f, 0.6f, 1f) },
                padding = new RectOffset(
                    Mathf.RoundToInt(5f * uiScale),
                    0,
                    Mathf.RoundToInt(5f * uiScale),
                    Mathf.RoundToInt(5f * uiScale)
                )
            };

            // These are plain copies of the button skin; DrawCommandList and DrawCommandDetail set
            // their colours, fonts and padding while drawing.
            groupButtonStyle = new GUIStyle(GUI.skin.button);
            commandButtonStyle = new GUIStyle(GUI.skin.button);
            executeButtonStyle = new GUIStyle(GUI.skin.button);

            closeButtonStyle = new GUIStyle(GUI.skin.button) {
                fontSize = mediumFontSize,
                fontStyle = FontStyle.Bold,
                normal = { textColor = Color.white },
                hover = { textColor = Color.red },
                active = { textColor = Color.red }
            };
        }

        void CollectCommands()
        {
            // Groups are keyed by the declaring type's short name, so two types with the same name
            // in different namespaces share one group.
            allGroups.Clear();
            Dictionary<string, GMCategoryInfo> groupMap = new Dictionary<string, GMCategoryInfo>();

            // 优先使用注册的类型，性能更好
            IEnumerable<Type> types;
            // Any registration switches to registered mode, and then only registered types are
            // searched, even if other types carry commands.
            if (registeredTypes.Count > 0)
            {
                types = registeredTypes;
                Debug.Log($"[EasyGMTool] 使用注册模式，共 {registeredTypes.Count} 个类型");
            }
            else
            {
                // 如果没有注册任何类型，回退到扫描模式
                types = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(assembly => {
                        // An assembly whose types cannot be loaded contributes nothing, instead of
                        // aborting the whole scan.
                        try {
                            return assembly.GetTypes();
                        } catch {
                            return new Type[0];
                        }
                    });
                Debug.LogWarning("[EasyGMTool] 使用扫描模式（性能较差，建议使用 RegisterGMType 注册类型）");
            }

            foreach (Type type in types) {
                // Interfaces, and types in namespaces starting with System, are skipped.
                if (type.IsInterface || type.Namespace?.StartsWith("System") == true)
                    continue;

                // Public and non-public, instance and static methods are all checked, so private
                // methods such as the examples above are found too.
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)) {
                    GMCommandAttribute commandAttribute = method.GetCustomAttribute<GMCommandAttribute>();
                    if (commandAttribute == null)
                        continue;

                    GMCommandInfo command = new GMCommandInfo() {
                        Name = commandAttribute.Name,
                        Description = commandAttribute.Description,
                        Method = method,
                        DeclaringType = type,
                        Parameters = method.GetParameters()
                    };

                    // Instance methods need a target resolved now. For a MonoBehaviour type this
                    // is an active object of that type found in the scene; if none exists the
                    // target stays null, and objects created later are not picked up.
                    if (!method.IsStatic) {
                        if (typeof(MonoBehaviour).IsAssignableFrom(type)) {
                            command.Target = FindObjectOfType(type);
                        }
                        else {
                            try {
                                // Other types need a constructor Activator can call with no
                                // arguments, and each command method of such a type gets its own
                                // new instance. If creation throws, only this method is skipped
                                // and the scan continues.
                                command.Target = Activator.CreateInstance(type);
                            }
                            catch {
                                Debug.LogWarning($"无法创建{type.Name}的实例，跳过方法{method.Name}");
                                continue;
                            }
                        }
                    }

                    bool skip = false;
                    // ParamAttributes and ParamValues are filled in parameter order, so index i in
                    // both lists matches Parameters[i]. The drawing and execution code relies on
                    // this alignment.
                    foreach (ParameterInfo parameter in command.Parameters) {
                        GMParamAttribute paramAttribute = parameter.GetCustomAttribute<GMParamAttribute>();
                        // One unmarked parameter drops the whole command.
                        if (paramAttribute == null) {
                            Debug.LogWarning($"GM命令 {commandAttribute.Name} 的参数 {parameter.Name} 缺少GMParamAttribute标记，已跳过该命令");
                            skip = true;
                            break;
                        }

                        command.ParamAttributes.Add(paramAttribute);

                        // The defaults are false, 0, 0f and an empty string, with option 0 for
                        // Selection.
                        switch (paramAttribute.ParamType) {
                            case GMParamType.Bool:
                                command.ParamValues.Add(false);
                                break;
                            case GMParamType.Int:
                                command.ParamValues.Add(0);
                                break;
                            case GMParamType.Float:
                                command.ParamValues.Add(0f);
                                break;
                            case GMParamType.String:
                                command.ParamValues.Add("");
                                break;
                            case GMParamType.Selection:
                                command.ParamValues.Add(0);
                                break;
                        }
                    }

                    if (!skip) {
                        string groupName = type.Name;
                        if (!groupMap.ContainsKey(groupName)) {
                            groupMap[groupName] = new GMCategoryInfo() { CategoryName = groupName };
                        }
                        groupMap[groupName].Commands.Add(command);
                    }
                }
            }

            // Groups are sorted by name and commands by display name within each group, so list
            // order does not depend on reflection order.
            allGroups = groupMap.Values.OrderBy(g => g.CategoryName).ToList();
            foreach (GMCategoryInfo group in allGroups) {
                group.Commands = group.Commands.OrderBy(c => c.Name).ToList();
            }
        }

        void FilterCommands()
        {
            // The current selection is captured as a group name and a command object before the
            // list is rebuilt, because the old indexes may no longer match.
            GMCategoryInfo prevGroup = selectedGroupIndex >= 0 && selectedGroupIndex < filteredGroups.Count ? filteredGroups[selectedGroupIndex] : null;
            string prevGroupName = prevGroup?.CategoryName;
            GMCommandInfo prevCommand = prevGroup != null && selectedCommandIndex >= 0 && selectedCommandIndex < prevGroup.Commands.Count ? prevGroup.Commands[selectedCommandIndex] : null;

            if (string.IsNullOrEmpty(searchText)) {
                filteredGroups = new List<GMCategoryInfo>(allGroups);
            }
            else {
                // Matching is a case-insensitive substring test on command name, description or
                // group name, so a group-name match keeps every command in that group.
                string keyword = searchText.ToLower();
                filteredGroups = new List<GMCategoryInfo>();

                foreach (GMCategoryInfo group in allGroups) {
                    List<GMCommandInfo> matched = group.Commands.Where(c =>
                        c.Name.ToLower().Contains(keyword) ||
                        c.Description.ToLower().Contains(keyword) ||
                        group.CategoryName.ToLower().Contains(keyword)
                    ).ToList();

                    if (matched.Count > 0) {
                        // Filtered groups are new objects but hold the same command objects, so
                        // edited parameter values survive changes to the search.
                        filteredGroups.Add(new GMCategoryInfo() {
                            CategoryName = group.CategoryName,
                            Commands = matched
                        });
                    }
                }
            }

            if (prevGroupName != null) {
                // The selection follows the group by name. If narrowing the search moves the
                // selected group from index 3 to 0, the index becomes 0; if the group is filtered
                // out, it becomes -1. Likewise, IndexOf gives -1 when the selected command was
                // filtered out.
                selectedGroupIndex = filteredGroups.FindIndex(g => g.CategoryName == prevGroupName);
                selectedCommandIndex = prevCommand != null && selectedGroupIndex >= 0 ? filteredGroups[selectedGroupIndex].Commands.IndexOf(prevCommand) : -1;
            }

            if (filteredGroups.Count == 0) {
                selectedGroupIndex = -1;
                selectedCommandIndex = -1;
                return;
            }

            // This is reached when the old group index was out of range, so no group could be
            // captured; the first group is then selected with no command.
            if (selectedGroupIndex >= filteredGroups.Count) {
                selectedGroupIndex = 0;
                selectedCommandIndex = -1;
                return;
            }

            if (selectedCommandIndex >= 0) {
                GMCategoryInfo selectedGroup = filteredGroups[selectedGroupIndex];
                if (selectedCommandIndex >= selectedGroup.Commands.Count)
                    selectedCommandIndex = -1;
            }
        }

        void OnGUI()
        {
            // While hidden, only a small button at the top left is drawn, and clicking it brings
            // the window back.
            if (!isVisible) {
                GUILayout.BeginArea(new Rect(10f * uiScale, 10f * uiScale, 120f * uiScale, 30f * uiScale));
                if (GUILayout.Button("显示GM工具", GUILayout.Height(30f * uiScale))) {
                    isVisible = true;
                }
                GUILayout.EndArea();
                return;
            }

            // Styles are built here rather than in Start because GUI.skin can only be used inside
            // OnGUI.
            if (headerStyle == null)
                InitStyles();

            ClampWindowRect();

            // GUI.Window returns the rect after any dragging, so storing it keeps the position
            // between passes; DrawWindow is called back to fill the window.
            windowRect = GUI.Window(0, windowRect, DrawWindow, "GM工具");
        }

        void DrawWindow(int windowId)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label("GM工具", headerStyle, GUILayout.ExpandWidth(true));
            float closeButtonWidth = 30f * uiScale;
            if (GUILayout.Button("×", closeButtonStyle, GUILayout.Width(closeButtonWidth), GUILayout.Height(20f * uiScale))) {
                isVisible = false;
            }
            GUILayout.EndHorizontal();

            // The draggable strip along the top leaves out the close button's width on the right.
            GUI.DragWindow(new Rect(0, 0, windowRect.width - closeButtonWidth, 20f * uiScale));

            GUILayout.BeginHorizontal();
            DrawCommandList();
            DrawCommandDetail();
            GUILayout.EndHorizontal();
        }

        void DrawCommandList()
        {
            // 60 scaled units are left for the title row above the panels.
            float panelHeight = windowRect.height - 60f * uiScale;
            GUILayout.BeginVertical(
                GUILayout.Width(windowRect.width * 0.3f),
                GUILayout.Height(panelHeight)
            );

            GUILayout.Label("搜索命令或类:", headerStyle);
            searchText = GUILayout.TextField(searchText, textFieldStyle, GUILayout.Height(30f * uiScale));

            // Filtering runs on every GUI pass, right after the text field, so the list reflects
            // each keystroke.
            FilterCommands();

            GUILayout.Space(10f * uiScale);
            GUILayout.Label($"命令分组 ({filteredGroups.Count})", headerStyle);

            groupScrollPosition = GUILayout.BeginScrollView(groupScrollPosition);

            for (int groupIndex = 0; groupIndex < filteredGroups.Count; groupIndex++) {
                GMCategoryInfo group = filteredGroups[groupIndex];

                // One style object serves every group button, so its colours are reset before each
                // button to highlight only the selected group.
                groupButtonStyle.normal.textColor = selectedGroupIndex == groupIndex ? Color.white : Color.black;
                groupButtonStyle.normal.background = selectedGroupIndex == groupIndex ? GUI.skin.button.active.background : GUI.skin.button.normal.background;
                groupButtonStyle.fontStyle = FontStyle.Bold;
                groupButtonStyle.fontSize = Mathf.RoundToInt(13f * uiScale);

                if (GUILayout.Button($"{group.CategoryName} ({group.Commands.Count})", groupButtonStyle,
                    GUILayout.Height(30f * uiScale))) {
                    // Clicking the selected group again collapses it, and any group click clears
                    // the command selection.
                    selectedGroupIndex = selectedGroupIndex == groupIndex ? -1 : groupIndex;
                    selectedCommandIndex = -1;
                }

                if (selectedGroupIndex == groupIndex) {
                    GUILayout.BeginHorizontal();
                    GUILayout.Space(10f * uiScale);
                    GUILayout.BeginVertical();

                    // The enumeration index matches the position in group.Commands, which
                    // DrawCommandDetail uses to look up the command.
                    foreach ((GMCommandInfo command, int commandIndex) in group.Commands.Select((c, i) => (c, i))) {
                        commandButtonStyle.fontSize = Mathf.RoundToInt(12f * uiScale);
                        commandButtonStyle.padding.left = Mathf.RoundToInt(10f * uiScale);

                        if (selectedCommandIndex == commandIndex)
                            commandButtonStyle.normal.background = commandButtonStyle.active.background;

                        if (GUILayout.Button(command.Name, commandButtonStyle, GUILayout.Height(28f * uiScale))) {
                            selectedCommandIndex = commandIndex;
                        }
                    }

                    GUILayout.EndVertical();
                    GUILayout.EndHorizontal();
                }

                GUILayout.Space(5f * uiScale);
            }

            GUILayout.EndScrollView();
            GUILayout.EndVertical();
        }

        void DrawCommandDetail()
        {
            float panelHeight = windowRect.height - 60f * uiScale;
            GUILayout.BeginVertical(
                GUILayout.Width(windowRect.width * 0.7f - 20),
                GUILayout.Height(panelHeight)
            );

            // Both indexes are checked against the current filtered lists before use; otherwise a
            // hint is shown.
            if (selectedGroupIndex >= 0 && selectedGroupIndex < filteredGroups.Count && selectedCommandIndex >= 0 && selectedCommandIndex < filteredGroups[selectedGroupIndex].Commands.Count) {
                GMCategoryInfo group = filteredGroups[selectedGroupIndex];
                GMCommandInfo command = group.Commands[selectedCommandIndex];

                GUILayout.Label(group.CategoryName + " > " + command.Name, headerStyle);
                GUILayout.Space(10f * uiScale);
                GUILayout.Label("描述:", headerStyle);
                GUILayout.Label(command.Description, descriptionStyle);
                GUILayout.Space(15f * uiScale);

                GUILayout.Label("参数:", headerStyle);
                paramScrollPosition = GUILayout.BeginScrollView(paramScrollPosition);

                for (int i = 0; i < command.Parameters.Length; i++) {
                    ParameterInfo parameter = command.Parameters[i];
                    GMParamAttribute paramAttribute = command.ParamAttributes[i];
                    // Values are boxed objects read from and written back to command.ParamValues,
                    // so an edit stays in the command until the next edit.
                    System.Object value = command.ParamValues[i];

                    GUILayout.BeginHorizontal();
                    GUILayout.Label($"{paramAttribute.DisplayName}:", headerStyle, GUILayout.Width(120f * uiScale));

                    switch (paramAttribute.ParamType) {
                        case GMParamType.Bool:
                            command.ParamValues[i] = GUILayout.Toggle((bool)value, "",
                                GUILayout.Height(25f * uiScale), GUILayout.Width(25f * uiScale));
                            break;
                        case GMParamType.Int:
                            // The field always shows the stored number. Text that does not parse,
                            // such as 12a or an empty field, is dropped, and the field shows the
                            // old value on the next pass.
                            if (int.TryParse(GUILayout.TextField(value.ToString(), textFieldStyle), out int intValue))
                                command.ParamValues[i] = intValue;
                            break;
                        case GMParamType.Float:
                            if (float.TryParse(GUILayout.TextField(value.ToString(), textFieldStyle), out float floatValue))
                                command.ParamValues[i] = floatValue;
                            break;
                        case GMParamType.String:
                            command.ParamValues[i] = GUILayout.TextField(value.ToString(), textFieldStyle);
                            break;
                        case GMParamType.Selection:
                            int selection = (int)value;
                            // The stored index is clamped into the option range, for example 0 to
                            // 3 for four options, before SelectionGrid draws one option per row.
                            selection = Mathf.Clamp(selection, 0, paramAttribute.SelectionOptions.Length - 1);

                            commandButtonStyle.fontSize = Mathf.RoundToInt(12f * uiScale);
                            selection = GUILayout.SelectionGrid(selection, paramAttribute.SelectionOptions, 1, commandButtonStyle);
                            command.ParamValues[i] = selection;
                            GUILayout.Label($" (序号: {selection})", normalLabelStyle, GUILayout.Width(80f * uiScale));
                            break;
                    }

                    GUILayout.EndHorizontal();
                    GUILayout.Space(8f * uiScale);
                }

                GUILayout.EndScrollView();
                GUILayout.Space(20f * uiScale);

                executeButtonStyle.fontSize = Mathf.RoundToInt(14f * uiScale);
                executeButtonStyle.fontStyle = FontStyle.Bold;

                if (GUILayout.Button("执行命令", executeButtonStyle, GUILayout.Height(45f * uiScale))) {
                    ExecuteCommand(command);
                }
            }
            else {
                GUILayout.Label("请从左侧选择一个GM命令", hintStyle);
            }

            GUILayout.EndVertical();
        }

        void ExecuteCommand(GMCommandInfo command)
        {
            try {
                // Each argument is chosen by the method's real parameter type, not by the GM type,
                // and the boxed value is converted to match it.
                object[] args = new object[command.Parameters.Length];
                for (int i = 0; i < args.Length; i++) {
                    Type paramType = command.Parameters[i].ParameterType;
                    object value = command.ParamValues[i];
                    GMParamAttribute paramAttribute = command.ParamAttributes[i];

                    if (paramType == typeof(int)) {
                        args[i] = Convert.ToInt32(value);
                    }
                    else if (paramType == typeof(float)) {
                        args[i] = Convert.ToSingle(value);
                    }
                    else if (paramType == typeof(bool)) {
                        args[i] = Convert.ToBoolean(value);
                    }
                    else if (paramType == typeof(string)) {
                        args[i] = value.ToString();
                    }
                    else if (paramType.IsEnum) {
                        // An enum parameter is parsed from the stored value's text; for example, a
                        // stored 2 becomes "2", which Enum.Parse accepts as the underlying number.
                        args[i] = Enum.Parse(paramType, value.ToString());
                    }
                    else if (paramAttribute.ParamType == GMParamType.Selection && paramType == typeof(int)) { // 选项参数直接返回序号
                        args[i] = (int)value;
                    }
                    else {
                        args[i] = value;
                    }
                }

                // Static methods are given a null target. An exception thrown inside the command
                // reaches the catch wrapped in TargetInvocationException, so the logged message is
                // the wrapper's.
                command.Method.Invoke(command.Target, args);
                Debug.Log($"成功执行GM命令: {command.DeclaringType.Name}.{command.Name}");
            }
            catch (Exception ex) {
                Debug.LogError($"执行GM命令 {command.DeclaringType.Name}.{command.Name} 失败: {ex.Message}\n{ex.StackTrace}");
            }
        }
    }
}
