/*
 * A lazily created singleton keeps a list of ISmoothUpdatable entries and advances them whenever
 * Tick is called. Register does not check for duplicates, so each caller keeps its own _registered
 * flag. Tick removes entries that report inactive after updating and calls OnRemovedFromManager so
 * that flag is cleared.
 */
using System.Collections.Generic;

/// <summary>
/// 集中推进所有已注册的 <see cref="ISmoothUpdatable"/> 实例。
/// </summary>
public class SmoothUpdateManager
{
    private static SmoothUpdateManager s_instance;

    public static SmoothUpdateManager Instance
    {
        get
        {
            if (s_instance == null)
                s_instance = new SmoothUpdateManager();
            return s_instance;
        }
    }

    private readonly List<ISmoothUpdatable> _entries = new List<ISmoothUpdatable>(96);

    /// <summary>
    /// 注册一个需要集中推进的实例
    /// </summary>
    public void Register(ISmoothUpdatable state)
    {
        _entries.Add(state);
    }

    /// <summary>
    /// 移除（无论活跃还是损坏）
    /// </summary>
    public void Unregister(ISmoothUpdatable state)
    {
        _entries.Remove(state);
    }

    /// <summary>
    /// 每帧推进所有已注册实例，推进后不再活跃的实例被移除
    /// </summary>
    public void Tick()
    {
        // Walking backward lets RemoveAt drop the current entry without skipping the next one.
        for (int i = _entries.Count - 1; i >= 0; i--)
        {
            ISmoothUpdatable state = _entries[i];

            if (state == null)
            {
                _entries.RemoveAt(i);
                continue;
            }

            state.OnSmoothUpdate();
            if (!state.IsActive)
            {
                _entries.RemoveAt(i);
                state.OnRemovedFromManager();
            }
        }
    }
}
