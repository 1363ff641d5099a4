using UnityEngine;

/// <summary>
/// Put on a UI node while models are shown through it, so that the models show and hide with the
/// node.
/// </summary>
public class UIModelVisibleCtrl : MonoBehaviour
{
    private void OnEnable()
    {
        SetModelsVisible(true);
    }

    private void OnDisable()
    {
        SetModelsVisible(false);
    }

    private void SetModelsVisible(bool bVisible)
    {
        // Looked up rather than created, so a node closing at shutdown makes no new manager.
        UIModelRenderManager kManager = FindObjectOfType<UIModelRenderManager>();
        if (kManager != null)
        {
            kManager.SetUIModelToUINodeVisible(transform as RectTransform, bVisible);
        }
    }
}
