/// <summary>
/// 被 <see cref="SmoothUpdateManager"/> 集中推进的实例接口。
/// </summary>
public interface ISmoothUpdatable
{
    /// <summary>
    /// 每帧更新（由 <see cref="SmoothUpdateManager"/> 统一遍历调用）
    /// </summary>
    void OnSmoothUpdate();
    
    /// <summary>
    /// 当前是否仍需被推进
    /// </summary>
    bool IsActive { get; }
    
    /// <summary>
    /// 从 <see cref="SmoothUpdateManager"/> 中移除时的回调（谁被移除，谁负责清理自己的标记位）
    /// </summary>
    void OnRemovedFromManager();
}
