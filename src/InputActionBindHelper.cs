/*
 * Turns one action of MyInputSystemManager into click-style events on a ClickEvent component on
 * the same object, or into a Button click. Start looks up the map and action names from the two
 * serialized indices, binds the callbacks that ConfigWay selects, and keeps the manager so
 * OnDestroy can unbind them. The started callback records the press time and raises Down. Update
 * then raises LHeldDown every frame once a long-press interaction has lasted longer than
 * PressTime. The performed and canceled callbacks raise Click, DoubleClick and Up depending on the
 * interaction, and they clear the held state.
 */
using HappyEngine.Base;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Interactions;
using UnityEngine.UI;

public class InputActionBindHelper : MonoBehaviour
{
    /// <summary>
    /// 手动绑定
    /// </summary>
    [SerializeField]
    InputConfigWay ConfigWay = InputConfigWay.Manual;
    /// <summary>
    /// Position in the list that MyInputSystemManager.GetActionMaps returns; Start turns it into a
    /// map name.
    /// </summary>
    [SerializeField]
    int selectedMapIndex;
    /// <summary>
    /// Position in the list of action names that GetActions returns for the selected map.
    /// </summary>
    [SerializeField]
    int selectedActionIndex;


    [SerializeField] UnityEvent OnStarted = new UnityEvent();
    [SerializeField] UnityEvent OnPerformed = new UnityEvent();
    [SerializeField] UnityEvent OnCanceled = new UnityEvent();

    /// <summary>
    /// Seconds a long press must last before Update starts raising LHeldDown; with 0.2 and a press
    /// at time 10.0, the first LHeldDown comes on the first frame after 10.2.
    /// </summary>
    public float PressTime = 0.2f;
    /// <summary>
    /// Starts at float.MaxValue so the elapsed time in Update is negative until PressDown stores a
    /// real timestamp.
    /// </summary>
    float downTimeStamp = float.MaxValue;
    /// <summary>
    /// callstart is set by started and cleared by performed or canceled; isLHeld marks a press
    /// whose interaction counts as a long press. Update needs both to be true.
    /// </summary>
    bool callstart = false;
    bool isLHeld = false;
    private ClickEvent ClickEventComponent;
    private Button buttonComponent;
    // The manager and the names bound in Start, so OnDestroy can take the callbacks off again.
    private MyInputSystemManager boundManager;
    private string currentmap;
    private string currentaction;
    public void Start()
    {
        ClickEventComponent = this.gameObject.GetComponent<ClickEvent>();
        buttonComponent = this.gameObject.GetComponent<Button>();
        // GetActions returns null for a map name it does not know, so both indices must match the
        // maps and actions in the manager's asset.
        currentmap = SingletonMonoBehaviour<MyInputSystemManager>.Instance.GetActionMaps()[selectedMapIndex];
        currentaction = SingletonMonoBehaviour<MyInputSystemManager>.Instance.GetActions(currentmap)[selectedActionIndex];
        boundManager = SingletonMonoBehaviour<MyInputSystemManager>.Instance;
        // AutoBindClickEvent binds nothing in this method; only Manual and AutoBindButton
        // register callbacks.
        if (ConfigWay == InputConfigWay.Manual)
        {
            SingletonMonoBehaviour<MyInputSystemManager>.Instance.BindCallback(currentmap, currentaction, RoInputActionEvent.start, OnStarted_InputActionSystem);
            SingletonMonoBehaviour<MyInputSystemManager>.Instance.BindCallback(currentmap, currentaction, RoInputActionEvent.performed, OnPerformed_InputActionSystem);
            SingletonMonoBehaviour<MyInputSystemManager>.Instance.BindCallback(currentmap, currentaction, RoInputActionEvent.canceled, OnCanceled_InputActionSystem);
        }
        else if (ConfigWay == InputConfigWay.AutoBindButton)
        {
            SingletonMonoBehaviour<MyInputSystemManager>.Instance.BindCallback(currentmap, currentaction, RoInputActionEvent.performed, OnPerformed_InputActionSystem_AutoBindButton);
        }
    }

    private void OnDestroy()
    {
        // The manager lives on across scenes, so the callbacks bound in Start are taken off.
        if (boundManager == null)
        {
            // boundManager stays null when Start never ran, so there is nothing to unbind.
            return;
        }
        // All four callbacks are removed whatever ConfigWay was, so both binding branches of Start
        // are covered.
        boundManager.UnbindCallback(currentmap, currentaction, RoInputActionEvent.start, OnStarted_InputActionSystem);
        boundManager.UnbindCallback(currentmap, currentaction, RoInputActionEvent.performed, OnPerformed_InputActionSystem);
        boundManager.UnbindCallback(currentmap, currentaction, RoInputActionEvent.canceled, OnCanceled_InputActionSystem);
        boundManager.UnbindCallback(currentmap, currentaction, RoInputActionEvent.performed, OnPerformed_InputActionSystem_AutoBindButton);
    }

    private void OnStarted_InputActionSystem(InputAction.CallbackContext ctx)
    {
        callstart = true;
        // Reset on every start so that a tap-style press after a hold does not inherit the held
        // flag.
        isLHeld = false;
        PressDown();

        // Only a release-only press, a slow tap and a hold count as long presses that drive
        // LHeldDown in Update.
        if (ctx.interaction is PressInteraction)
        {
            if (((PressInteraction)ctx.interaction).behavior == PressBehavior.ReleaseOnly)
            {
                isLHeld = true;
            }
        }
        else if (ctx.interaction is SlowTapInteraction)
        {
            isLHeld = true;
        }
        else if (ctx.interaction is HoldInteraction)
        {
            isLHeld = true;
        }
    }

    private void OnPerformed_InputActionSystem(InputAction.CallbackContext ctx)
    {
        // With no interaction the action performs on the press itself; returning here leaves
        // callstart set, so the canceled callback ends the press with Up.
        if (ctx.interaction == null)
        {
            Debug.Log($"press down only");
            return;
        }
        else if (!(ctx.interaction is TapInteraction))
        {
            if (ctx.interaction is SlowTapInteraction)
            {
                Debug.Log($"slowtap hold time:" + ctx.duration.ToString());
                PressUp();
            }
            else if (ctx.interaction is PressInteraction)
            {
                // A release-only press performs on release, so it is reported as a click followed
                // by Up.
                if (((PressInteraction)ctx.interaction).behavior == PressBehavior.ReleaseOnly)
                {
                    ClickEventComponent.OnEvent(ClickEvent.ClickEventType.Click, null);
                    Debug.Log($"click");
                    PressUp();
                }
            }
            else if (ctx.interaction is MultiTapInteraction)
            {
                ClickEventComponent.OnEvent(ClickEvent.ClickEventType.DoubleClick, null);
                Debug.Log($"DoubleClick");
            }
            else if (ctx.interaction is HoldInteraction)
            {
                // A hold only logs here; callstart is still cleared below, which stops LHeldDown,
                // and Up is left to the canceled callback.
                Debug.Log($"hold time:" + ctx.duration.ToString());
            }
        }
        // Clearing callstart here ends the LHeldDown stream for every interaction that reaches
        // this line, taps included.
        callstart = false;
    }
    private void OnCanceled_InputActionSystem(InputAction.CallbackContext ctx)
    {
        if (ctx.interaction is SlowTapInteraction)
        {
            PressUp();
        }
        else if (ctx.interaction is HoldInteraction)
        {
            PressUp();
        }
        else if (ctx.interaction == null)
        {
            PressUp();
        }

        callstart = false;
    }
    /// <summary>
    /// Used in AutoBindButton mode: only a performed event with no interaction invokes the Button's
    /// onClick, so actions with an interaction attached do nothing here.
    /// </summary>
    private void OnPerformed_InputActionSystem_AutoBindButton(InputAction.CallbackContext ctx)
    {
        if (ctx.interaction == null)
        {
            buttonComponent.onClick.Invoke();
        }
    }
    public void Update()
    {
        if(callstart&& isLHeld)
        {
            if(ClickEventComponent!=null)
            {
                // realtimeSinceStartup is not scaled by Time.timeScale, so the threshold holds
                // while time is paused; once it is passed, LHeldDown fires every frame.
                if (Time.realtimeSinceStartup-downTimeStamp > PressTime)
                {
                    ClickEventComponent.OnEvent(ClickEvent.ClickEventType.LHeldDown, null);
                }
            }
        
        }
    }

    void PressDown()
    {
        // Unscaled time, the same clock that Update compares against.
        downTimeStamp = Time.realtimeSinceStartup;

                    ClickEventComponent.OnEvent(ClickEvent.ClickEventType.Down, null);

        Debug.Log($"Down");
    }
    void PressUp()
    {
                ClickEventComponent.OnEvent(ClickEvent.ClickEventType.Up, null);
        Debug.Log($"Up");
    }
}
