using UnityEngine;
public class UiAnimInit : MonoBehaviour {
    /// <summary>
    /// Calls UT_Utils.SetDebugEnabled with true while enabled and false once disabled.
    /// </summary>
    private void OnEnable()
    {
        UT_Utils.SetDebugEnabled(true);
    }
    private void OnDisable()
    {
        UT_Utils.SetDebugEnabled(false);
    }
}
