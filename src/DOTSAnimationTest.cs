/*
 * Test harness component. On Awake it configures the DOTS animation settings and starts the
 * coroutine, resource, memory-buffer and animation-proxy subsystems, and every frame it pumps the
 * resource manager with the frame time. On destroy it releases the animation proxy before
 * uninitializing the resource and buffer managers.
 */
using HappyEngine.Base;
using HappyEngine.CustomAssetFormat.Resource;
using HappyEngine.DOTSAnimation;
using HappyEngine.Runtime.NewRuntimeSystem;
using UnityEngine;

public class DOTSAnimationTest : MonoBehaviour
{
    public bool allowAsyncLoading = true;

    private void Awake()
    {
        // Read from the inspector once, at Awake; changing the field afterwards does not reach the
        // settings.
        DOTSAnimationManagerSettings.Instance.allowAsyncLoading = allowAsyncLoading;
        this.gameObject.AddComponent<CoroutineManager>();
        NewResourceManager.Instance.Init();
        MemoryBufferFactory.Instance.Init();
        DOTS_DotsAnimationProxy.OnLuaInit();
        DOTSAnimationManagerSettings.Instance.BindPointJobScheduleMode = BindPointJobScheduleMode.MergeBlend;

        // 初始化资源管理器
        ResMgr.Instance.Init(new HappyEngine.CustomAssetFormat.Resource.ResMgrImpl());
    }

    private void Update()
    {
        NewResourceManager.Instance.Update(Time.deltaTime);
    }

    private void OnDestroy()
    {
        DOTS_DotsAnimationProxy.OnLuaRelease();
        NewResourceManager.Instance.Uninit();
        MemoryBufferFactory.Instance.Uninit();
    }
}
