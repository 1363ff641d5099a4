using UnityEngine;
public class UiAnimInit : MonoBehaviour {
    /// <summary>
    /// Calls UT_Utils.Obf_daA with true while enabled and false once disabled.
    /// </summary>
    private void OnEnable()
    {
        UT_Utils.Obf_daA(true);
    }
    private void OnDisable()
    {
        UT_Utils.Obf_daA(false);
    }
}
