/*
 * Checks whether the main camera's URP renderer carries an active URP_DebugShapeDrawer feature,
 * which TB_DebugShapeDrawer requires before accepting shapes.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public static class URP_DrawerBootstrapper
{
    #region 检测URPFeature是否挂载

    /// <summary>
    /// 这个方法检查主相机上挂载的URPFeature是否可用 如果没有挂载 会提示 查看
    /// </summary>
    public static bool bUrpFeatureActive()
    {
        Camera mainCam = TB_DebugShapeDrawer.CamMain;
        if (mainCam == null)
        {
            Debug.LogError("主相机未找到");
            return false;
        }


        // The first active matching feature ends the search; the success path also logs, so each
        // passing check prints a message.
        if (mainCam.TryGetComponent<UniversalAdditionalCameraData>(out var cameraData))
        {
            foreach (var f in cameraData.scriptableRenderer.rendererFeatures)
            {
                if (f is URP_DebugShapeDrawer feature && feature.isActive)
                {
                    Debug.Log("已启用 URP_DebugShapeDrawer Feature");
                    return true;
                }
            }

            Debug.LogError("主相机渲染器未启用 URP_DebugShapeDrawer Feature");
            return false;
        }

        Debug.LogError("主相机未启用 URP 管线或缺少 UniversalAdditionalCameraData");
        return false;
    }
    #endregion
}
