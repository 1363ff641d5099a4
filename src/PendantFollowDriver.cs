/*
 * Drives a bound Transform in two modes. Following chases a role bone (cached lookup plus local
 * offset) or a fixed world point, with distance-scaled, accelerated speed and Y-axis facing.
 * Performing plays one timed Falcon or FalconArc Bezier flight. Instances come from a shared pool,
 * and Lua supplies most numbers through the static s_args accessor, so each configuring call reads
 * whatever slots s_args holds at that moment. Bind sets the transform and marks a target. The
 * driver is then advanced by SmoothUpdateManager or by Tick, and UpdateInternal dispatches on the
 * state.
 */
using UnityEngine;

/// <summary>
/// Cutscene 挂件跟随驱动。
/// <para>
/// 功能：
/// <list type="bullet">
///   <item><description>Following —— 持续跟随目标骨骼（或自定义世界坐标），距离增益 + 可选朝向插值。</description></item>
///   <item><description>Performing —— 单次曲线飞行；支持 Falcon（猎鹰贝塞尔）、FalconArc（弧线贝塞尔）两种轨迹。</description></item>
/// </list>
/// </para>
/// <para>
/// Performing 使用外部传入的 trackTime 计算经过时间。
/// </para>
/// </summary>
[LuaWhiteList]
public class PendantFollowDriver : ISmoothUpdatable
{
    /// <summary>
    /// 驱动实例的对象池
    /// </summary>
    private static readonly UnityEngine.Pool.ObjectPool<PendantFollowDriver> s_pool = new UnityEngine.Pool.ObjectPool<PendantFollowDriver>(() => new PendantFollowDriver(), null, null, null, true, 8, 64);

    /// <summary>
    /// This must be set before any call that reads s_args; the accessor is static, so every pooled
    /// driver shares it.
    /// </summary>
    [LuaExportWhiteList] public static void SetArgs(LuaArrAccess args)
    {
        s_args = args;
    }

    /// <summary>
    /// Pooled instances were cleared by ResetAll on Release, so Get returns an Idle, unbound
    /// driver, and a freshly created one starts in the same state.
    /// </summary>
    [LuaExportWhiteList] public static PendantFollowDriver Get()
    {
        return s_pool.Get();
    }

    /// <summary>
    /// It resets first so the pool never holds a registered or bound driver; with collection
    /// checking on, releasing the same instance twice throws.
    /// </summary>
    [LuaExportWhiteList] public void Release()
    {
        ResetAll();
        s_pool.Release(this);
    }

    public void OnSmoothUpdate()
    {
        UpdateInternal(UnityEngine.Time.deltaTime, UnityEngine.Time.time);
    }

    /// <summary>
    /// The manager removes the driver after any tick where this is false, for example when a
    /// Performing run ends with hideAfterPerform nonzero and the state becomes Idle.
    /// </summary>
    public bool IsActive => _hasTarget && _state != DriverState.Idle;

    /// <summary>
    /// This is the external path, where the caller supplies both the frame delta and the Performing
    /// clock.
    /// </summary>
    [LuaExportWhiteList] public void Tick(float deltaTime, float trackTime)
    {
        UpdateInternal(deltaTime, trackTime);
    }

    /// <summary>
    /// 推进一帧。<paramref name="deltaTime"/> 用于 Following 的移动与插值；<paramref name="trackTime"/> 用于 Performing 的经过时间计算。
    /// </summary>
    private void UpdateInternal(float deltaTime, float trackTime)
    {
        if (!_hasTarget) return;

        switch (_state)
        {
            case DriverState.Following:
                UpdateFollowing(deltaTime);
                break;
            case DriverState.Performing:
                UpdatePerforming(trackTime);
                break;
        }
    }

    /// <summary>
    /// 驱动状态
    /// </summary>
    private enum DriverState
    {
        Idle,
        Following,
        Performing,
    }

    /// <summary>
    /// Performing 模式下可选的轨迹曲线类型。Following 跟随模式不使用此枚举。
    /// </summary>
    public enum TrackType
    {
        None = 0,
        Falcon = 3,
        FalconArc = 7,
    }

    #region Following Config

    // 跟随模式：距离增益参数
    private float _followMinSpeed;
    private float _followMaxSpeed;
    private float _followMaxDistance;
    /// <summary>
    /// A squared copy of _followMaxDistance, compared against squared distances to decide when to
    /// snap.
    /// </summary>
    private float _followMaxDistanceSqr;
    /// <summary>
    /// The rate per second by which _currentFollowSpeed rises toward the target speed; decreases
    /// are immediate.
    /// </summary>
    private float _followAcceleration;

    // 数据源
    private RD_VisibleBase _role; // 角色
    private int _boneIndex; // 骨骼索引

    // 缓存目标 Transform
    private UnityEngine.Transform _boneTrans;

    // 相对骨骼的偏移量
    private UnityEngine.Vector3 _followOffset;

    // 自定义目标（互斥）
    private bool _useCustomTarget;
    private UnityEngine.Vector3 _customTarget;

    #endregion

    #region Performing Config & State

    // Performing 模式状态
    private TrackType _trackType = TrackType.None;

    // Performing 模式时间统计
    private float _performStartTime;

    // Falcon / FalconArc 共享的曲线状态
    private UnityEngine.Vector3 _startPosition;
    private UnityEngine.Vector3 _endPosition;
    private UnityEngine.Vector3 _midPosition; // Falcon 上升段控制点 / FalconArc 控制点
    private UnityEngine.Vector3 _tangentPosition; // Falcon 专用
    private UnityEngine.Vector3 _currentPosition; // 每帧计算结果
    private float _performTotalTime;
    private float _performAscendTime;
    private float _performDescendTime;
    private bool _isAscending;
    private bool _isDescending;
    private UnityEngine.AnimationCurve _posAscendCurve;
    private UnityEngine.AnimationCurve _posDescendCurve;
    private int _hideAfterPerform; // 0 结束后回到跟随，非 0 结束后空闲
    private bool _isDone;
    private DriverState _state = DriverState.Idle;

    #endregion

    private bool _registered;

    private const float FollowLerpFactor = 5f;     // 朝向插值系数
    private const float ArriveSqrThreshold = 0.04f; // 长度平方阈值（0.2f*0.2f），低于则认为已追上目标
    private const float RotateDotThreshold = 0.866f;     // Cos(30°)，低于则不改朝向

    // Lua 端参数访问器（静态共享）
    private static LuaArrAccess s_args;

    // Performing 是否已自然结束
    public bool IsDone => _isDone;

    [LuaExportWhiteList] public void ClearDone()
    {
        _isDone = false;
    }

    public void OnRemovedFromManager()
    {
        _registered = false;
    }

    #region Public APIs

    /// <summary>
    /// 停止当前驱动，重置所有状态到 Idle，同时从集中管理器移除。
    /// </summary>
    private void ResetAll()
    {
        // Perform curves, role, bone cache, custom target and bound transform are all cleared, so
        // a pooled driver holds none of these scene references.
        ResetPerformState();

        _isDone = false;
        _state = DriverState.Idle;
        _role = null;
        _boneIndex = 0;
        _boneTrans = null;
        _useCustomTarget = false;
        _currentFollowSpeed = 0f;
        _hasTarget = false;
        _followWeapon = false;
        _followTransform = null;

        UnregisterFromManager();
    }

    /// <summary>
    /// 注册到集中管理器（如果尚未注册）
    /// </summary>
    private void RegisterToManager()
    {
        // _registered guards against adding the same driver twice, since the manager's Register
        // does not check.
        if (_registered) return;
        _registered = true;
        SmoothUpdateManager.Instance.Register(this);
    }

    /// <summary>
    /// 从集中管理器反注册
    /// </summary>
    private void UnregisterFromManager()
    {
        if (!_registered) return;
        _registered = false;
        if (SmoothUpdateManager.Instance != null)
        {
            SmoothUpdateManager.Instance.Unregister(this);
        }
    }

    /// <summary>
    /// 配置跟随参数：[followMinSpeed, followMaxSpeed, followMaxDistance, followAcceleration]。
    /// 调用后回到 Idle，且未绑定跟随对象。
    /// </summary>
    [LuaExportWhiteList] public void SetFollowParams()
    {
        // Slots 1 to 4 of s_args are read in the order listed above. For example, min 1, max 5,
        // distance 4 gives _followMaxDistanceSqr 16.
        _followMinSpeed = (float)s_args.Obf_pAD(1);
        _followMaxSpeed = (float)s_args.Obf_pAD(2);
        _followMaxDistance = (float)s_args.Obf_pAD(3);
        _followMaxDistanceSqr = _followMaxDistance * _followMaxDistance;
        _followAcceleration = (float)s_args.Obf_pAD(4);
        // Dropping _hasTarget while keeping _followTransform allows a new Bind, and the Idle state
        // lets the manager remove the driver on its next tick.
        _state = DriverState.Idle;
        _hasTarget = false;
    }

    /// <summary>
    /// 绑定被驱动的 Transform，移动速度经距离增益映射至 [followMinSpeed, followMaxSpeed] 并经 followAcceleration 平滑，
    /// 朝向绕 Y 轴 Slerp（角度小时跳过，避免抖动）。
    /// </summary>
    [LuaExportWhiteList] public void Bind(UnityEngine.Transform transform)
    {
        // A second Bind while a target is bound is ignored; SetFollowParams or Release must come
        // first.
        if (_hasTarget) return;

        _followTransform = transform;
        _hasTarget = true;
        _currentFollowSpeed = 0f; // 重置平滑，避免从上一次停留速度继续

        // 立即落到期望位置，避免第一帧飞行
        UnityEngine.Transform target = GetBoneTransform();
        // The snap uses the bone lookup regardless of any custom target; with no valid role the
        // lookup gives null and the transform starts where it is.
        if (target != null)
        {
            _followTransform.position = target.TransformPoint(_followOffset);
        }

        // It registers even while Idle. The manager then drops it after one tick because IsActive
        // is false, and a later SetBoneTarget or SetCustomTarget registers it again.
        RegisterToManager();
    }

    /// <summary>
    /// 配置骨骼跟随模式
    /// </summary>
    [LuaExportWhiteList] public void SetBoneTarget(RD_VisibleBase roleData, int boneIndex)
    {
        _role = roleData;
        _boneIndex = boneIndex;
        // The offset is in the bone's local space, read from s_args slots 1 to 3, and applied
        // through TransformPoint each frame.
        _followOffset = new UnityEngine.Vector3(
            (float)s_args.Obf_pAD(1),
            (float)s_args.Obf_pAD(2),
            (float)s_args.Obf_pAD(3)
        );

        _useCustomTarget = false;
        // Clearing the cache forces GetBoneTransform to resolve the new role and index.
        _boneTrans = null;
        // Forcing Following here also cuts short any Performing run without setting _isDone.
        _state = DriverState.Following;

        if (_hasTarget)
        {
            RegisterToManager();
        }
    }

    /// <summary>
    /// 配置自定义世界坐标跟随
    /// </summary>
    [LuaExportWhiteList] public void SetCustomTarget(float x, float y, float z)
    {
        _useCustomTarget = true;
        _customTarget.Set(x, y, z);

        // Only an Idle driver is switched. A Performing run continues, and the custom point is
        // followed afterwards when hideAfterPerform is 0.
        if (_state == DriverState.Idle)
        {
            _state = DriverState.Following;
        }
        
        if (_hasTarget) {
            RegisterToManager();
        }
    }

    /// <summary>
    /// 切换到空闲状态
    /// </summary>
    [LuaExportWhiteList] public void ClearTarget()
    {
        // The transform and _hasTarget stay bound, so Following can resume through SetBoneTarget
        // or SetCustomTarget without another Bind.
        _role = null;
        _boneIndex = 0;
        _boneTrans = null;
        _useCustomTarget = false;
        _state = DriverState.Idle;
        UnregisterFromManager();
    }

    /// <summary>
    /// 是否跟随武器挂点
    /// </summary>
    [LuaExportWhiteList] public void SetFollowWeapon(bool isWeapon)
    {
        if (_followWeapon == isWeapon) return;
        _followWeapon = isWeapon;
        // The cached bone belongs to the previous part type, so it is dropped for the next lookup.
        _boneTrans = null;
    }

    /// <summary>
    /// 配置并启动轨迹飞行（单次播放）。参数从 Lua 侧按固定顺序传入：
    /// [startX, startY, startZ, endX, endY, endZ,
    ///  Falcon 终点外推距离, Falcon 旋转角（弧度）, Falcon 角速度, Falcon 飞行时长, Falcon 下降时长,
    ///  FalconArc 中点比例, FalconArc 弧高比例, FalconArc 弧面角度, FalconArc 时长,
    ///  trackType, hideAfterPerform]
    /// </summary>
    [LuaExportWhiteList] public void StartPerform()
    {
        // All seventeen values are read at once from s_args. The Falcon and FalconArc groups are
        // both read, although only the group matching trackType is used.
        float startX = (float)s_args.Obf_pAD(1);
        float startY = (float)s_args.Obf_pAD(2);
        float startZ = (float)s_args.Obf_pAD(3);
        float endX = (float)s_args.Obf_pAD(4);
        float endY = (float)s_args.Obf_pAD(5);
        float endZ = (float)s_args.Obf_pAD(6);
        float falconOffset = (float)s_args.Obf_pAD(7);
        float falconAngle = (float)s_args.Obf_pAD(8);
        float falconAngleSpeed = (float)s_args.Obf_pAD(9);
        float falconFlyTime = (float)s_args.Obf_pAD(10);
        float falconDescendTime = (float)s_args.Obf_pAD(11);
        float arcRatio = (float)s_args.Obf_pAD(12);
        float arcHeight = (float)s_args.Obf_pAD(13);
        float arcAngle = (float)s_args.Obf_pAD(14);
        float arcDuration = (float)s_args.Obf_pAD(15);
        int trackType = (int)s_args.Obf_pAD(16);
        int hideAfterPerform = (int)s_args.Obf_pAD(17);

        _trackType = (TrackType)trackType;
        _hideAfterPerform = hideAfterPerform;
        _performStartTime = 0f;
        _isAscending = false;
        _isDescending = false;

        // 设置起点、终点
        _startPosition.Set(startX, startY, startZ);
        _endPosition.Set(endX, endY, endZ);

        // 根据轨迹类型计算控制点
        if (_trackType == TrackType.Falcon)
        {
            // 猎鹰贝塞尔飞行：外推偏移 + 旋转控制点
            PrepareFalcon(falconOffset, falconAngle, falconAngleSpeed, falconFlyTime, falconDescendTime);
        }
        else if (_trackType == TrackType.FalconArc)
        {
            // 弧线飞行：中点 + 径向偏移
            PrepareFalconArc(arcRatio, arcHeight, arcAngle, arcDuration);
        }

        // The first UpdatePerforming places the transform on the curve. The facing set just below
        // writes to the bound transform at once, so Bind must come before this call.
        _currentPosition = _startPosition;
        _state = DriverState.Performing;
        RegisterToManager();

        // 初始化朝向
        LookAtDirection(_startPosition, _endPosition);
    }

    /// <summary>
    /// 设置飞行 / 下降段使用的曲线。
    /// </summary>
    [LuaExportWhiteList] public void SetPerformCurves(UnityEngine.AnimationCurve posAscendCurve, UnityEngine.AnimationCurve posDescendCurve)
    {
        // The curves remap 0–1 progress for Falcon's flight and descend legs. ResetPerformState
        // clears them when a run ends, so they must be set again for each run, either before or
        // after StartPerform.
        _posAscendCurve = posAscendCurve;
        _posDescendCurve = posDescendCurve;
    }

    #endregion

    #region Internal Update

    /// <summary>
    /// Following 分支：跟随目标骨骼（或自定义世界坐标）。
    /// 速度经距离增益 + followAcceleration 平滑，距离超过 followMaxDistance 时直接落到目标。
    /// </summary>
    private void UpdateFollowing(float deltaTime)
    {
        UnityEngine.Vector3 targetPosition;
        UnityEngine.Transform boneTrans = null;

        // 解析目标位置
        if (_useCustomTarget)
        {
            targetPosition = _customTarget;
        }
        else
        {
            // A missing or invalid bone stops this frame's update entirely, leaving position and
            // facing unchanged.
            boneTrans = GetBoneTransform();
            if (boneTrans == null) return;
            targetPosition = boneTrans.TransformPoint(_followOffset);
        }

        UnityEngine.Vector3 distanceVector = targetPosition - _followTransform.position;
        float sqrDistance = distanceVector.sqrMagnitude;

        UnityEngine.Vector3 direction;
        // Within 0.2 units the driver counts as arrived. With a bone target it turns toward the
        // role's forward; otherwise it keeps its own facing.
        if (sqrDistance > ArriveSqrThreshold)
        {
            direction = distanceVector.normalized;
        }
        else if (boneTrans != null)
        {
            direction = _role.transform.forward;
        }
        else
        {
            direction = _followTransform.forward;
        }

        UnityEngine.Vector3 moveDirection = direction;
        // Facing uses only the horizontal part, while moveDirection keeps the vertical part so
        // height is still followed.
        direction.y = 0f;

        if (direction.sqrMagnitude > 0.0001f)
        {
            bool shouldRotate = true;
            // When parked on a bone, it only turns once the role's facing differs by more than
            // about 30 degrees, avoiding constant small corrections.
            if (sqrDistance <= ArriveSqrThreshold && boneTrans != null)
            {
                shouldRotate = UnityEngine.Vector3.Dot(_followTransform.forward, direction.normalized) < RotateDotThreshold;
            }

            if (shouldRotate)
            {
                // The Slerp factor 1 - exp(-5·dt) is frame-rate independent; at dt = 1/60 it
                // covers about 0.08 of the remaining angle.
                _followTransform.rotation = UnityEngine.Quaternion.Slerp(
                    _followTransform.rotation,
                    UnityEngine.Quaternion.LookRotation(direction),
                    1f - UnityEngine.Mathf.Exp(-FollowLerpFactor * deltaTime)
                );
            }
        }

        if (sqrDistance <= ArriveSqrThreshold) return;

        // Speed ramps up by acceleration·dt but never above targetSpeed, and drops to targetSpeed
        // at once when the target is nearer. Beyond followMaxDistance the transform snaps straight
        // onto the target instead of stepping along moveDirection.
        float targetSpeed = CalcFollowSpeed(sqrDistance);

        // 速度平滑加速
        _currentFollowSpeed = targetSpeed > _currentFollowSpeed ? UnityEngine.Mathf.Min(_currentFollowSpeed + _followAcceleration * deltaTime, targetSpeed) : targetSpeed;

        // 位置更新：只向目标移动一步，而不是瞬移
        _followTransform.position = sqrDistance > _followMaxDistanceSqr
            ? targetPosition
            : _followTransform.position + moveDirection * (_currentFollowSpeed * deltaTime);
    }

    /// <summary>
    /// 计算跟随速度：
    /// 距离不超过 maxDistance 时线性插值 minSpeed..maxSpeed，否则取 maxSpeed。
    /// </summary>
    private float CalcFollowSpeed(float sqrDistance)
    {
        float distance = UnityEngine.Mathf.Sqrt(sqrDistance);
        // Example: min 1, max 5, max distance 4 and distance 2 give 1 + 0.5·4 = 3 units per
        // second.
        return distance > _followMaxDistance
            ? _followMaxSpeed
            : _followMinSpeed + (distance / _followMaxDistance) * (_followMaxSpeed - _followMinSpeed);
    }

    /// <summary>
    /// Performing 分支：推进经过时间，根据当前时刻插值曲线位置并同步朝向。
    /// 轨迹类型为 None 时不计算新位置。
    /// </summary>
    private void UpdatePerforming(float trackTime)
    {
        if (_performStartTime <= 0f)
        {
            // 锁定首次进入时的 trackTime 为起始时刻
            _performStartTime = trackTime;
        }

        // Phases run in order: flight for _performTotalTime, then the ascend leg, then the descend
        // leg. With 1, 0.5 and 0.8 seconds, elapsed 1.2 is ascending with progress 0.4, elapsed
        // 1.9 is descending with progress 0.5, and the run is done at 2.3.
        float totalTime = _performTotalTime + _performAscendTime + _performDescendTime;
        float elapsed = trackTime - _performStartTime;

        // 自然结束
        if (elapsed >= totalTime)
        {
            _isDone = true;
            ResetPerformState();
            // The transform stays where the last frame put it. With hideAfterPerform 0, Following
            // resumes from there toward the bone or custom target.
            _state = _hideAfterPerform != 0 ? DriverState.Idle : DriverState.Following;
            return;
        }

        // 计算所处阶段
        if (elapsed >= _performTotalTime + _performAscendTime)
        {
            _isAscending = false;
            _isDescending = true;
        }
        else if (elapsed >= _performTotalTime)
        {
            _isAscending = true;
            _isDescending = false;
        }
        else
        {
            _isAscending = false;
            _isDescending = false;
        }

        // A zero-length leg is skipped by the phase comparisons before its division runs; for
        // example, an ascend time of 0 goes straight from flight to descend.
        float progress;
        if (_isAscending)
        {
            progress = (elapsed - _performTotalTime) / _performAscendTime;
        }
        else if (_isDescending)
        {
            progress = (elapsed - _performTotalTime - _performAscendTime) / _performDescendTime;
        }
        else
        {
            progress = elapsed / _performTotalTime;
        }

        // 按轨迹类型插值
        if (_trackType == TrackType.Falcon)
        {
            UpdateFalcon(progress);
        }
        else if (_trackType == TrackType.FalconArc)
        {
            UpdateFalconArc(progress);
        }

        // For any other track type _currentPosition stays at the start point, so the transform is
        // held there.
        _followTransform.position = _currentPosition;
    }

    /// <summary>
    /// 猎鹰轨迹插值：
    /// 上升段按 end → mid → tangent 二次贝塞尔插值并同步朝向；
    /// 下降段按 posDescendCurve 从 tangent Lerp 到 start；
    /// 飞行段按 posAscendCurve 从 start Lerp 到 end。
    /// </summary>
    private void UpdateFalcon(float progress)
    {
        if (_isAscending)
        {
            // 上升段
            UnityEngine.Vector3 previous = _currentPosition;
            // Ascend leg: a quadratic Bezier from the extended end through mid to tangent, turning
            // the transform along each frame's step.
            UnityEngine.Vector3 first = UnityEngine.Vector3.Lerp(_endPosition, _midPosition, progress);
            UnityEngine.Vector3 second = UnityEngine.Vector3.Lerp(_midPosition, _tangentPosition, progress);
            _currentPosition = UnityEngine.Vector3.Lerp(first, second, progress);
            LookAtDirection(previous, _currentPosition);
        }
        else if (_isDescending)
        {
            // 下降段
            LookAtDirection(_tangentPosition, _startPosition);
            // The descend leg faces from tangent back to start and eases there through
            // posDescendCurve, or linearly when none is set.
            float key = _posDescendCurve != null ? _posDescendCurve.Evaluate(progress) : progress;
            _currentPosition = UnityEngine.Vector3.Lerp(_tangentPosition, _startPosition, key);
        }
        else
        {
            // 飞行段
            float key = _posAscendCurve != null ? _posAscendCurve.Evaluate(progress) : progress;
            // Flight leg: start to end through posAscendCurve, with the facing left as
            // StartPerform set it.
            _currentPosition = UnityEngine.Vector3.Lerp(_startPosition, _endPosition, key);
        }
    }

    /// <summary>
    /// 弧线轨迹插值：
    /// Lerp(Lerp(start, mid, progress), Lerp(mid, end, progress), progress)。
    /// </summary>
    private void UpdateFalconArc(float progress)
    {
        // A quadratic Bezier from start through mid to end; facing is not changed during
        // FalconArc.
        UnityEngine.Vector3 first = UnityEngine.Vector3.Lerp(_startPosition, _midPosition, progress);
        UnityEngine.Vector3 second = UnityEngine.Vector3.Lerp(_midPosition, _endPosition, progress);
        _currentPosition = UnityEngine.Vector3.Lerp(first, second, progress);
    }

    /// <summary>
    /// 朝向 from → to 的水平方向，方向为零向量时不更新。
    /// </summary>
    private void LookAtDirection(UnityEngine.Vector3 from, UnityEngine.Vector3 to)
    {
        UnityEngine.Vector3 direction = to - from;
        // Flattening after normalizing means a steep path keeps the current facing, since the
        // horizontal part of the unit vector must exceed 0.01.
        direction.Normalize();
        direction.y = 0f;
        if (direction.sqrMagnitude > 0.0001f)
        {
            _followTransform.forward = direction;
        }
    }

    /// <summary>
    /// Falcon 曲线准备：
    /// 沿起点→终点方向将终点外推 offset；上升时长为 angle / angleSpeed；
    /// 终点绕起点旋转半个角度并按距离外扩得到控制点 mid，旋转整个角度得到 tangent。
    /// </summary>
    private void PrepareFalcon(float offset, float angle, float angleSpeed, float flyTime, float descendTime)
    {
        UnityEngine.Vector3 direction = (_endPosition - _startPosition).normalized;
        // The end is pushed past the given point along the start→end line, and every later point
        // uses this extended end.
        _endPosition += direction * offset;

        // angle is in radians and angleSpeed in radians per second; a non-positive speed gives a
        // zero-length ascend leg.
        _performAscendTime = angleSpeed > 0f ? angle / angleSpeed : 0f;

        // 控制点 mid
        _midPosition = RotateAroundY(_endPosition, _startPosition, angle * 0.5f);
        // 按半角余弦外扩控制点
        float halfCos = UnityEngine.Mathf.Cos(angle * 0.5f);
        if (UnityEngine.Mathf.Abs(halfCos) > 0.001f)
        {
            float distance = UnityEngine.Vector3.Distance(_startPosition, _endPosition);
            UnityEngine.Vector3 outward = (_midPosition - _startPosition).normalized;
            // Scaling by distance / cos(angle/2) puts mid where the tangents of the circle around
            // start through end and tangent meet, when start and end share a height. For example,
            // angle π/2 and distance 10 place mid about 14.14 from start.
            _midPosition = _startPosition + outward * (distance / halfCos);
        }
        else
        {
            // Near a half turn the cosine approaches zero, so the midpoint of start and end is
            // used instead.
            _midPosition = (_startPosition + _endPosition) * 0.5f;
        }

        // 终点切线 tangent
        _tangentPosition = RotateAroundY(_endPosition, _startPosition, angle);

        _performTotalTime = flyTime;
        _performDescendTime = descendTime;
    }

    /// <summary>
    /// FalconArc 曲线准备：
    /// 控制点取 start + (end - start) * ratio，再沿绕 start→end 轴旋转 angle 度的上方向偏移 距离 * height。
    /// </summary>
    private void PrepareFalconArc(float ratio, float height, float angle, float duration)
    {
        UnityEngine.Vector3 delta = _endPosition - _startPosition;
        float distance = delta.magnitude;

        // Here angle is in degrees, as Quaternion.AngleAxis expects, unlike Falcon's radians; it
        // tilts the arc's bulge around the start→end axis.
        UnityEngine.Vector3 arcUp = UnityEngine.Quaternion.AngleAxis(angle, delta.normalized) * UnityEngine.Vector3.up;
        // Example: distance 8, ratio 0.5, height 0.25 and a horizontal path with angle 0 put mid 2
        // units above the midpoint, so the curve peaks 1 unit high there.
        _midPosition = _startPosition + delta * ratio + arcUp * distance * height;

        _performTotalTime = duration;
        // Zero ascend and descend times make UpdatePerforming treat the whole run as one flight
        // leg.
        _performAscendTime = 0f;
        _performDescendTime = 0f;
    }

    /// <summary>
    /// 绕 Y 轴将点 a 绕点 b 旋转 angleInRad，返回旋转后的新点。
    /// </summary>
    private static UnityEngine.Vector3 RotateAroundY(UnityEngine.Vector3 a, UnityEngine.Vector3 b, float angleInRad)
    {
        // This turns in the same sense as Unity's rotation about +Y: an offset (1, 0, 0) turned by
        // π/2 becomes (0, 0, -1). The height of a is kept.
        float dx = a.x - b.x;
        float dz = a.z - b.z;
        float cos = UnityEngine.Mathf.Cos(angleInRad);
        float sin = UnityEngine.Mathf.Sin(angleInRad);
        return new UnityEngine.Vector3(
            dx * cos + dz * sin + b.x,
            a.y,
            dz * cos - dx * sin + b.z
        );
    }

    #endregion

    #region Helpers

    /// <summary>
    /// 获取目标骨骼 Transform（带缓存）。
    /// </summary>
    private UnityEngine.Transform GetBoneTransform()
    {
        // 检查角色是否有效
        if (_role == null || !_role.IsValid)
        {
            // An invalid role also drops the cache, so the bone is looked up again once the role
            // becomes valid.
            _boneTrans = null;
            return null;
        }

        // 缓存命中
        if (_boneTrans != null) return _boneTrans;

        // 根据是否跟随武器决定骨骼类型
        if (_followWeapon)
        {
            // A null result is not treated as a cache hit, so the lookup is retried on the next
            // call.
            _boneTrans = _role.GetRealPartBoneTrans(_boneIndex, RoleModelPartType.Weapon);
        }
        else
        {
            _boneTrans = _role.GetRealBoneTrans(_boneIndex);
        }

        return _boneTrans;
    }

    /// <summary>
    /// 重置 Performing 曲线相关状态。
    /// </summary>
    private void ResetPerformState()
    {
        _trackType = TrackType.None;
        _performStartTime = 0f;
        _isAscending = false;
        _isDescending = false;
        _posAscendCurve = null;
        _posDescendCurve = null;
    }

    /// <summary>
    /// Carried between frames for the acceleration ramp; Bind and ResetAll set it to zero.
    /// </summary>
    private float _currentFollowSpeed = 0f;
    private bool _hasTarget;
    private bool _followWeapon;      // 是否跟随武器挂点
    private UnityEngine.Transform _followTransform; // 被驱动的 Transform

    #endregion
}
