/*
 * Singleton that indexes an InputActionAsset by map and action name, so other components can
 * attach or detach callbacks on an action's started, performed and canceled events by name.
 * OnEnable enables the asset, rebuilds the name index and creates a separate any-key action. Start
 * builds a second index, from binding paths to the map and action they belong to, which Exists
 * reads. OnTryBindFinsh is handed to LC_WorldManager and switches the whole asset off or on. Map
 * and action names the manager does not know produce null or false instead of an exception.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using HappyEngine.Base;
using System;

/// <summary>
/// Records which map and action a hot key belongs to; ToUserString formats that as a readable
/// location.
/// </summary>
internal struct RoInputBindInfoItem
{
    public string RoInputActionMapName;
    public string RoInputActionName;
    public RoInputBindInfoItem(string InActionMap, string InAction)
    {
        RoInputActionMapName = InActionMap;
        RoInputActionName = InAction;
    }
    public string ToUserString()
    {
        string A = "The Action binded with the HotKey is Located at : ";
        string B = $"AssetName:RoKeyActionMapsAsset/ActionMap:{RoInputActionMapName}/ActionName:{RoInputActionName}";
        string C = A + B;
        return C;
    }
}
public class MyInputSystemManager : SingletonMonoBehaviour<MyInputSystemManager>
{
    public List<string> GetActionMaps()
    {
        // Names come in the dictionary's enumeration order, and InputActionBindHelper picks from
        // this list by position.
        List<string> result = new List<string>();
        foreach(var data in ActionMaps)
        {
            result.Add(data.Key);
        }

        return result;
    }

    public List<string> GetActions(string mapname)
    {
        if (!ActionMaps.ContainsKey(mapname))
        {
            return null;
        }
        List<string> result = new List<string>();
        foreach (var data in ActionMaps[mapname])
        {
            result.Add(data.Key);
        }

        return result;

    }

    /// <summary>
    /// Returns false for an unknown map or action, or for an event type outside the three handled.
    /// </summary>
    public bool BindCallback(string map,string action, RoInputActionEvent type, Action<InputAction.CallbackContext> callback)
    {

        if (!ActionMaps.ContainsKey(map))
        {
            return false;
        }
        if (!ActionMaps[map].ContainsKey(action))
        {
            return false;
        }
        switch (type)
        {
            case RoInputActionEvent.start:
                ActionMaps[map][action].started += callback;
                break;
            case RoInputActionEvent.canceled:
                ActionMaps[map][action].canceled += callback;
                break;
            case RoInputActionEvent.performed:
                ActionMaps[map][action].performed += callback;
                break;
            default:
                return false;
        }

        return true;

    }

    /// <summary>
    /// Takes off a callback that BindCallback added; false when the map or action name is unknown.
    /// </summary>
    public bool UnbindCallback(string map, string action, RoInputActionEvent type, Action<InputAction.CallbackContext> callback)
    {
        if (!ActionMaps.ContainsKey(map) || !ActionMaps[map].ContainsKey(action))
        {
            return false;
        }
        switch (type)
        {
            case RoInputActionEvent.start:
                ActionMaps[map][action].started -= callback;
                break;
            case RoInputActionEvent.canceled:
                ActionMaps[map][action].canceled -= callback;
                break;
            case RoInputActionEvent.performed:
                ActionMaps[map][action].performed -= callback;
                break;
            default:
                return false;
        }
        return true;
    }
    /// <summary>
    /// The key has the form built in InitInputActionDic: a binding path, or the joined part paths
    /// of a composite.
    /// </summary>
    public bool Exists(string deviceAndphysicalKey)
    {
        return _allHotKeyToAssetPath.ContainsKey(deviceAndphysicalKey);
    }

    private void InitInputActionDic()
    {
        // Keys are binding paths; composite part paths are joined into one key, for example two
        // part paths give their two paths concatenated. A later binding that yields the same key
        // replaces the earlier one.
        if (RoInputActionAsset == null) return;
        foreach (var map in RoInputActionAsset.actionMaps)
        {
            foreach (var action in map.actions)
            {
                string AccumulativeHotKey = string.Empty;
                RoInputBindInfoItem CurrentActionBindInfo = new RoInputBindInfoItem(map.name, action.name);
                //遍历每个action 拥有的按键绑定
                foreach (var BindItem in action.bindings)
                {
                    //处理非一维复合键绑定
                    if (!BindItem.isPartOfComposite && AccumulativeHotKey != string.Empty)
                    {
                        // Reached at the first non-part binding after a composite's parts; it
                        // closes that composite's key.
                        _allHotKeyToAssetPath[AccumulativeHotKey] = CurrentActionBindInfo;
                        AccumulativeHotKey = string.Empty;
                    }
                    if (!BindItem.isComposite && !BindItem.isPartOfComposite)
                    {
                        AccumulativeHotKey = BindItem.path;
                        _allHotKeyToAssetPath[AccumulativeHotKey] = CurrentActionBindInfo;
                        AccumulativeHotKey = string.Empty;
                    }
                    if (BindItem.isComposite)
                    {
                        // The composite header's own path is not used; it only starts a new
                        // accumulation.
                        AccumulativeHotKey = string.Empty;
                    }
                    if (BindItem.isPartOfComposite)
                    {
                        // Parts add their paths in binding order, so the same parts in another
                        // order give a different key.
                        AccumulativeHotKey += BindItem.path;
                    }
                }
                // Closes a composite that is the last binding of the action, since no later
                // binding would close it.
                if (AccumulativeHotKey != string.Empty)
                {
                    _allHotKeyToAssetPath[AccumulativeHotKey] = CurrentActionBindInfo;
                    AccumulativeHotKey = string.Empty;
                }
            }
        }
    }

    private void ReadAllActionMaps()
    {
        // Dictionary.Add throws ArgumentException on a repeated name, so map names, and action
        // names within a map, must be unique.
        ActionMaps.Clear();
        foreach(var map in RoInputActionAsset.actionMaps)
        {
            Dictionary<string, InputAction> temp = new Dictionary<string, InputAction>();
            foreach (var action in map.actions)
            {
                temp.Add(action.name,action);
            }
            ActionMaps.Add(map.name, temp);
        }
    }
    [SerializeField]
    InputActionAsset RoInputActionAsset;

    Dictionary<string, Dictionary<string,InputAction>> ActionMaps= new Dictionary<string, Dictionary<string, InputAction>>();
    Dictionary<string, RoInputBindInfoItem> _allHotKeyToAssetPath = new Dictionary<string, RoInputBindInfoItem>();

    /// <summary>
    /// Created anew in each OnEnable with the &lt;Keyboard&gt;/anyKey binding; triggered() reads
    /// it, so OnEnable must have run first.
    /// </summary>
    private InputAction _triggeredtAction;

    public void ReadAllInputAction()
    {
        _allHotKeyToAssetPath.Clear();
        InitInputActionDic();
    }

    public bool triggered()
    {
        // InputAction.triggered is true only in the frame in which the action was performed.
        return _triggeredtAction.triggered;
    }

    public void OnTryBindFinsh(bool isBindSuccess)
    {
        if (isBindSuccess)
        {
            // True disables every action in the asset, so all bound callbacks stop firing; false
            // enables them again.
            RoInputActionAsset.Disable();
        }
        else
        {
            RoInputActionAsset.Enable();
        }
    }
    private void OnEnable()
    {
        _triggeredtAction = new InputAction("AnyAction", InputActionType.Button, "<Keyboard>/anyKey");
        _triggeredtAction.Enable();
        // The asset is enabled and the name index filled before the callback goes to
        // LC_WorldManager, so binding by name works as soon as this object is enabled.
        RoInputActionAsset.Enable();
        ReadAllActionMaps();
        SingletonMonoBehaviour<LC_WorldManager>.Instance.TrySetBlockInput(OnTryBindFinsh);
    }
    private void OnDisable()
    {
        _triggeredtAction.Disable();
    }
    // Start is called before the first frame update
    public void Start()
    {
        // Builds the binding-path index that Exists reads, after OnEnable has already filled the
        // name index.
        ReadAllInputAction();
        foreach (KeyValuePair<string, RoInputBindInfoItem> Item in _allHotKeyToAssetPath)
        {
        }    
    }
}
