// Stand-in for the in-house engine's module-manager contract (HappyEngine.Base.IModuleAppearanceSettings): what GameMain's module manager offers the program.
using System;
using UnityEngine;

namespace HappyEngine.Base
{
    public interface IModuleAppearanceSettings
    {
        void ModuleInitSettings(bool debugModel, bool enableLog, bool saveLog, bool enableKCP, bool enableRedundancyMode);
        void InitSDK(GameObject gameObject);
        void InitManager(bool recordAssetLoad, bool testScene, bool gameManager);
        void RestartGame(bool isDeepClear = false);
        void InitDownloadManager();
        Action ModuleUpdateSetting();
        Action ModuleLateUpdateSetting();
        Action ModuleFixedUpdateSetting();
        Action ModuleOnGUISetting();
        Action ModuleDrawGizmosSetting();
        void UnInit();
        Action<bool> ApplicationFocus();
        Action<bool> ApplicationPause();
    }
}
