// Stand-in for EasyTouch Controls' ETCBase as the game's fork has it: a control's rect, its canvas and
// whether it is activated and shown (nothing is drawn).
using UnityEngine;

public abstract class ETCBase : MonoBehaviour
{
    public enum ControlType { }
    public enum RectAnchor { }
    public enum DPadAxis { }
    public enum CameraMode { }
    public enum CameraTargetMode { }

    protected bool _activated = true;
    protected bool _visible = true;
    protected RectTransform cachedRectTransform;
    // The canvas the control is drawn on.
    protected Canvas _Graphic;

    public bool activated { get => _activated; set => _activated = value; }
    public virtual bool visible { get => _visible; set => _visible = value; }

    protected virtual void Awake()
    {
        cachedRectTransform = transform as RectTransform;
        _Graphic = GetComponentInParent<Canvas>();
    }

    public virtual void Update() { }

    public virtual void FixedUpdate() { }
}
