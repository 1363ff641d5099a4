/*
 * Moves the attached transform toward a target position by linear interpolation over a duration,
 * without an Update of its own. A MoveTo with a positive duration records the start position and
 * times, then registers with SmoothUpdateManager. Each frame the manager calls OnSmoothUpdate,
 * which ticks the embedded SmoothPositionTrack first and then advances the lerp. When neither is
 * running, IsActive turns false and the manager drops the instance. A _currentTime of 0 means not
 * moving, and _registered mirrors membership in the manager's list.
 */
using UnityEngine;


/// <summary>
/// 自动平滑挂件位置工具（无自身 Update 循环）。
/// 由 <see cref="SmoothUpdateManager"/> 统一推进，避免每个实例独立调度的开销。
/// </summary>
[LuaWhiteList]
public class AutoSmoothPosition : MonoBehaviour, ISmoothUpdatable
{
    private bool _enabled = true;
    private SmoothPositionTrack _track = new SmoothPositionTrack();
    internal bool IsActive => _track.IsRunning || _currentTime > 0;
    bool ISmoothUpdatable.IsActive => IsActive;
    public bool IsSmoothing => IsActive;

    [LuaExportWhiteList] public void SetPosition(float x, float y, float z, float duration)
    {
        // Stopping the track first means a direct script call cancels any SmoothPositionTrack
        // drive; the track itself calls MoveTo, not this method, so it keeps running.
        _track.Stop();
        MoveTo(x, y, z, duration);
    }

    public void MoveTo(float x, float y, float z, float duration)
    {
        _targetPosition.x = x;
        _targetPosition.y = y;
        _targetPosition.z = z;

        // A zero or negative duration snaps to the target and clears the timers.
        if (duration <= 0)
        {
            transform.position = _targetPosition;
            _startTime = 0;
            _currentTime = 0;
            _endTime = 0;
            return;
        }

        _startPosition = transform.position;

        // When already moving, _currentTime holds the last sampled frame time, so the new leg
        // starts from the current position at that time. For example, a call made while idle at
        // Time.time 2.0 with duration 0.5 gives start 2.0 and end 2.5, and an update at 2.25
        // yields t = 0.5.
        if (_currentTime == 0)
        {
            _currentTime = Time.time;
        }
        _startTime = _currentTime;
        _endTime = Time.time + duration;
        RegisterToManager();
    }

    [LuaExportWhiteList] public void GetTargetPosition(out float x, out float y, out float z)
    {
        x = _targetPosition.x;
        y = _targetPosition.y;
        z = _targetPosition.z;
    }

    private Vector3 _startPosition;
    private Vector3 _targetPosition;

    private float _startTime;
    private float _currentTime;
    private float _endTime;

    [LuaExportWhiteList] public void Reset()
    {
        _startPosition = transform.position;
        _targetPosition = transform.position;
        _startTime = 0;
        _currentTime = 0;
        _endTime = 0;
        StopTrack();
        UnregisterFromManager();
    }

    [LuaExportWhiteList] public void SmoothSetTransform(float posX, float posY, float posZ, float x, float y, float z, float positionSmoothTime, float rotationSmoothTime)
    {
        if (!_enabled)
        {
            return;
        }
        // The eased duration is the position smooth time. Only the position triple is
        // used.
        SetPosition(posX, posY, posZ, positionSmoothTime);
    }

    [LuaExportWhiteList]
    public void StopTrack()
    {
        _track.Stop();
    }

    private void Start()
    {
        // This only resets when no move is pending, so a MoveTo issued before Start is kept.
        if (_currentTime == 0)
        {
            Reset();
        }
    }

    private void OnDisable()
    {
        // While disabled, RegisterToManager refuses to register, so moves only update fields.
        _enabled = false;
        UnregisterFromManager();
    }

    private void OnEnable()
    {
        _enabled = true;
        Reset();
    }

    // 由 SmoothUpdateManager 在推进结束后回调
    public void OnRemovedFromManager()
    {
        _registered = false;
    }

    private bool _registered = false;
    private void RegisterToManager()
    {
        if (_registered || !_enabled)
        {
            return;
        }
        _registered = true;
        // 由集中管理器推进
        SmoothUpdateManager.Instance.Register(this);
    }

    private void UnregisterFromManager()
    {
        if (!_registered)
        {
            return;
        }
        _registered = false;
        SmoothUpdateManager.Instance.Unregister(this);
    }

    [LuaExportWhiteList] public void MoveBy(float offsetX, float offsetY, float offsetZ, float duration)
    {
        if (!_enabled)
        {
            return;
        }
        SetPosition(_targetPosition.x + offsetX, _targetPosition.y + offsetY, _targetPosition.z + offsetZ, duration);
    }

    /// <summary>
    /// 每帧由 <see cref="SmoothUpdateManager"/> 集中调用。
    /// 未在移动时不处理；到达结束时间时直接落到目标位置并清零计时；
    /// 否则按已过时间占总时长的比例从起点插值到目标位置。
    /// </summary>
    public void OnSmoothUpdate()
    {
        _track.Tick(this);

        if (_currentTime == 0)
        {
            return;
        }

        // Past the end time it lands exactly on the target and zeroes the timers, so IsActive
        // turns false and the manager removes it.
        if (Time.time >= _endTime)
        {
            transform.position = _targetPosition;
            _currentTime = 0;
            _startTime = 0;
            _endTime = 0;
            return;
        }

        if (_endTime > _startTime)
        {
            _currentTime = Time.time;
            float t = Mathf.Clamp01((_currentTime - _startTime) / (_endTime - _startTime));
            transform.position = Vector3.Lerp(_startPosition, _targetPosition, t);
        }
    }
}
