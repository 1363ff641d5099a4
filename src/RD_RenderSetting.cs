using System;

/// <summary>
/// Render-side hooks.
/// </summary>
public static class RD_RenderSetting
{
    /// <summary>
    /// Releases an allocation by (resource type, id, at once): the load behind the id is dropped.
    /// </summary>
    public static Action<int, long, bool> DeallocByID = (type, id, immediately) => UT_ResourceLoadManager.Instance.UnLoadUObjectByID(id);
}
