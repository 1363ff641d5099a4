/*
 * Mixed static utilities and two small helper types. DeviceInfo forwards device identifiers from
 * SystemInfo, and IntervalTimer throttles work to a fixed interval. UT_Utils gathers helpers for
 * paths, hierarchy search and cleanup, physics setup, profiler figures, ground snapping and AES
 * text encryption. Its main shared state is the battle curves: LoadBattleCurves starts a pool load
 * whose callback fills BattleCurvePool and BattleCurveIndexMap, and until that callback runs every
 * battle-curve lookup returns null, -1 or 0. UnloadBattleCurves releases the asset and empties the
 * map, putting the lookups back into that state.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using HappyEngine;
using HappyEngine.Base;
using HLQS;
using HappyEngine.Runtime.Resource.JobManagerSystem;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using HappyEngine.Runtime.NewRuntimeSystem;
using System.Security.Cryptography;

/// <summary>
/// Both properties read SystemInfo afresh on each access and cache nothing.
/// </summary>
public class DeviceInfo
{
    //唯一UUID
    public static string UniqueId
    {
        get
        {
            return UnityEngine.SystemInfo.deviceUniqueIdentifier;
        }
    }
    //设备名称
    public static string Model
    {
        get
        {
            return UnityEngine.SystemInfo.deviceModel;
        }
    }
}

/// <summary>
/// Throttles a repeating action: TryTick reports true at most once per gap, measured on scaled or
/// unscaled game time as chosen in Init.
/// </summary>
public class IntervalTimer
{
    /// <summary>
    /// With always set, the timer reads Time.unscaledTime, which keeps advancing while
    /// Time.timeScale is 0, so ticks continue during a pause; otherwise it follows scaled
    /// Time.time. The window starts now, so the first TryTick succeeds only after one full gap.
    /// </summary>
    public void Init(float timespan, bool always = false)
    {
        m_kGap = timespan;
        m_bAlways = always;
        if (m_bAlways)
        {
            m_kLastTime = Time.unscaledTime;
            return;
        }
        m_kLastTime = Time.time;
    }

    /// <summary>
    /// Restarts the current window from now, on the clock that Init selected.
    /// </summary>
    public void Reset()
    {
        if (m_bAlways)
        {
            m_kLastTime = Time.unscaledTime;
            return;
        }
        m_kLastTime = Time.time;
    }

    /// <summary>
    /// When the gap has passed, the window restarts at the current time instead of at lastTime +
    /// gap, so lateness is not carried over. With gap 0.2 and last 1.0, a check at 1.35 returns
    /// true and the next success needs 1.55 or later.
    /// </summary>
    public bool TryTick()
    {
        float num = 0f;
        if (m_bAlways)
        {
            num = Time.unscaledTime;
        }
        else
        {
            num = Time.time;
        }
        if (num < m_kLastTime + m_kGap)
        {
            return false;
        }
        m_kLastTime = num;
        return true;
    }

    /// <summary>
    /// Fraction of the gap elapsed since the last tick or reset, clamped to 0..1. With gap 0.2 and
    /// 0.05 s elapsed it returns 0.25, and it stays at 1 until TryTick or Reset restarts the
    /// window.
    /// </summary>
    public float GetProgress()
    {
        float num = 0f;
        if (m_bAlways)
        {
            num = Time.unscaledTime;
        }
        else
        {
            num = Time.time;
        }
        return Mathf.Clamp01((num - m_kLastTime) / m_kGap);
    }

    protected float m_kLastTime;
    /// <summary>
    /// Gap used when Init is never called; m_kLastTime then starts at 0.
    /// </summary>
    protected float m_kGap = 0.2f;
    protected bool m_bAlways;
}

public class UT_Utils
{
    /// <summary>
    /// The Equals(null) test catches Unity objects that are destroyed but still referenced, which
    /// UnityEngine.Object reports as equal to null; a plain == on an object-typed value only checks
    /// the reference.
    /// </summary>
    public static bool IsNull(object obj)
    {
        return (obj == null) || (obj.Equals(null));
    }

    /// <summary>
    /// Typed as UnityEngine.Object, so == here uses Unity's overloaded operator and a destroyed
    /// object counts as null.
    /// </summary>
    public static bool IsNullObject(UnityEngine.Object obj)
    {
        return (obj == null);
    }

    /// <summary>
    /// Cuts at the last dot: "ui/icon.png" gives "ui/icon", "a.tar.gz" gives "a.tar", and a path
    /// with no dot is returned unchanged.
    /// </summary>
    public static string RemoveExtension(string path)
    {
        int num = path.LastIndexOf('.');
        if (num < 0)
        {
            return path;
        }
        return path.Remove(num);
    }

    /// <summary>
    /// Returns the text after the last dot, without the dot: "a.tar.gz" gives "gz", while "file."
    /// and a path with no dot both give an empty string.
    /// </summary>
    public static string GetExtension(string path)
    {
        int num = path.LastIndexOf('.');
        if (num < 0)
        {
            return "";
        }
        return path.Substring(num + 1);
    }

    /// <summary>
    /// A null GameObject is ignored, and SetActive is called only when the object's own active flag
    /// differs.
    /// </summary>
    public static void SetActive(GameObject gameObject, bool active)
    {
        if (gameObject != null && gameObject.activeSelf != active)
        {
            gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// Appends to result without clearing it, so callers can collect across several roots. Each
    /// level first adds its matching direct children, then recurses into every child in index
    /// order, so matches directly under parent come before deeper ones. Names are compared exactly
    /// and case-sensitively, and parent itself is never tested.
    /// </summary>
    public static void FindChildrenByName(Transform parent, string childName, List<Transform> result)
    {
        if (parent.childCount == 0)
        {
            return;
        }
        int childCount = parent.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.name == childName)
            {
                result.Add(child);
            }
        }
        for (int j = 0; j < childCount; j++)
        {
            FindChildrenByName(parent.GetChild(j), childName, result);
        }
    }

    /// <summary>
    /// Searches below parent with UnityExtension.FindChildRecursive. It returns default(T) when no
    /// child has the name, otherwise whatever GetComponent&lt;T&gt; gives on the child found.
    /// </summary>
    public static T FindChildComponent<T>(Transform parent, string childName)
    {
        Transform transform = UnityExtension.FindChildRecursive(parent, childName);
        if (null == transform)
        {
            return default(T);
        }
        return transform.GetComponent<T>();
    }

    /// <summary>
    /// Walks from transform up through each parent and returns the first component whose type name
    /// matches, or null after passing the root. IsNull treats a destroyed component as missing, so
    /// the search keeps going upward.
    /// </summary>
    public static Component GetComponentInParents(Transform transform, string typeName)
    {
        if (null == transform)
        {
            return null;
        }
        Component component = transform.GetComponent(typeName);
        if (!IsNull(component))
        {
            return component;
        }
        return GetComponentInParents(transform.parent, typeName);
    }

    /// <summary>
    /// Generic twin of the string version. T is unconstrained, so a null check on T alone compares
    /// references only; IsNull adds the Equals(null) test that Unity objects answer.
    /// </summary>
    public static T GetComponentInParents<T>(Transform transform)
    {
        if (null == transform)
        {
            return default(T);
        }
        T val = transform.GetComponent<T>();
        if (!IsNull(val))
        {
            return val;
        }
        return GetComponentInParents<T>(transform.parent);
    }

    public static Rigidbody GetRigidbody(GameObject gameObject)
    {
        return gameObject.GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Deletes the files directly inside path, except one named exactly save.dat and any file whose
    /// name without extension is ClientLog, such as ClientLog.txt. Subdirectories are removed with
    /// all their contents only when deleteSubDirectories is true; otherwise they and their files
    /// stay. The try wraps the whole loop, so the first exception, such as a missing directory or a
    /// locked file, is logged and the remaining entries are skipped.
    /// </summary>
    public static void ClearDirectory(string path, bool deleteSubDirectories = false)
    {
        try
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(path);
            FileSystemInfo[] fileSystemInfos = directoryInfo.GetFileSystemInfos();
            for (int i = 0; i < fileSystemInfos.Length; i++)
            {
                FileSystemInfo fileSystemInfo = fileSystemInfos[i];
                if (fileSystemInfo is DirectoryInfo)
                {
                    if (deleteSubDirectories)
                    {
                        DirectoryInfo directoryInfo2 = new DirectoryInfo(fileSystemInfo.FullName);
                        directoryInfo2.Delete(recursive: true);
                    }
                }
                else if (Path.GetFileName(fileSystemInfo.FullName) != "save.dat" && Path.GetFileNameWithoutExtension(fileSystemInfo.FullName) != "ClientLog")
                {
                    File.Delete(fileSystemInfo.FullName);
                }
            }
        }
        catch (Exception ex)
        {
            GS_Debug.LogError("Clear directory error:" + ex, new object[0]);
        }
    }

    /// <summary>
    /// True when the text ends with one or more characters in U+4E00..U+9FBB. The pattern is
    /// anchored only by $, so "中文" and "ab中" both match, while an empty string does not.
    /// </summary>
    public static bool IsChinese(string text)
    {
        return Regex.IsMatch(text, "[\\u4e00-\\u9fbb]+$");
    }

    /// <summary>
    /// Replaces target's contents with source's elements in the same order; for reference types
    /// only the references are copied, so both lists then share the same items.
    /// </summary>
    public static void CopyList<T>(List<T> source, List<T> target)
    {
        int count = source.Count;
        target.Clear();
        for (int i = 0; i < count; i++)
        {
            T item = source[i];
            target.Add(item);
        }
    }

    /// <summary>
    /// Fills an OpenFileName for marshaling. structSize comes from Marshal.SizeOf so the receiving
    /// side sees the managed layout's size. file and fileTitle are strings of 256 and 64 NUL
    /// characters, and maxFile and maxFileTitle are read from their lengths, so each buffer and its
    /// limit stay in step if a size changes.
    /// </summary>
    public static OpenFileName CreateOpenFileName(string path, string defExt, string filter)
    {
        OpenFileName openFileName = new OpenFileName();
        openFileName.structSize = Marshal.SizeOf(openFileName);
        openFileName.filter = filter;
        openFileName.file = new string(new char[256]);
        openFileName.maxFile = openFileName.file.Length;
        openFileName.fileTitle = new string(new char[64]);
        openFileName.maxFileTitle = openFileName.fileTitle.Length;
        openFileName.initialDir = path;
        openFileName.defExt = defExt;
        openFileName.title = "�\uDABE\uDEBB��½��ļ�";
        openFileName.flags = 526856;
        return openFileName;
    }

    /// <summary>
    /// Component overload that acts on the component's own transform.
    /// </summary>
    public static void DestroyChildren(Component component, int startIndex = 0, int skipFromEnd = 0)
    {
        DestroyChildren(component.transform, startIndex, skipFromEnd);
    }

    /// <summary>
    /// Walks from the last child down to startIndex and leaves the final skipFromEnd children: with
    /// 5 children, startIndex 1 and skipFromEnd 1, it destroys indices 3, 2 and 1 and keeps 0 and
    /// 4. Going backward keeps the remaining indices valid. SetParent(null) detaches each child at
    /// once because Object.Destroy takes effect only later in the frame, so childCount drops
    /// immediately.
    /// </summary>
    public static void DestroyChildren(Transform parent, int startIndex = 0, int skipFromEnd = 0)
    {
        for (int num = parent.childCount - 1 - skipFromEnd; num >= startIndex; num--)
        {
            Transform child = parent.GetChild(num);
            child.SetParent(null);
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Sets only the UV offset; width and height stay 1, so the full texture is shown shifted by
    /// (x, y).
    /// </summary>
    public static void SetRawImageUV(RawImage image, float x, float y)
    {
        Rect uvRect = new Rect(x, y, 1f, 1f);
        image.uvRect = uvRect;
    }

    /// <summary>
    /// Assigned from outside this class; GetAnimationCurve returns null until it is set.
    /// </summary>
    public static CU_AnimationCurvePoolsAsset AnimationCurvePools;

    /// <summary>
    /// Returns null when no pool is set or the index is past the end of kAnimationCurve.
    /// </summary>
    public static AnimationCurve GetAnimationCurve(int index)
    {
        if (AnimationCurvePools != null && AnimationCurvePools.kAnimationCurve.Count > index)
        {
            return AnimationCurvePools.kAnimationCurve[index];
        }
        return null;
    }

    /// <summary>
    /// Id of the loaded battle curve pool, -1 until LoadBattleCurves runs; UnloadBattleCurves uses
    /// it to release the asset.
    /// </summary>
    private static long s_battleCurvePoolId = -1L;

    /// <summary>
    /// The callback, not this method, fills BattleCurvePool and BattleCurveIndexMap, so lookups
    /// made before it runs find nothing. The map is built only when the id resolves to a
    /// UT_BattleCurvePoolAsset, because the as cast leaves the pool null otherwise.
    /// </summary>
    public static void LoadBattleCurves()
    {
        s_battleCurvePoolId = CoreSetting.m_kResourceLoader.PoolLoadUObjectAsync("battlecurvepools.asset", delegate (long id) 
        {
            BattleCurvePool = (CoreSetting.m_kResourceLoader.GetIDObject(id) as UT_BattleCurvePoolAsset);
            if (BattleCurvePool)
            {
                    BattleCurveIndexMap = BattleCurvePool.BuildIdxMap();
            }
        }, true);
    }

    /// <summary>
    /// Maps a curve name to its index in BattleCurvePool.kCurves; built by BuildIdxMap in the load
    /// callback.
    /// </summary>
    public static Dictionary<string, int> BattleCurveIndexMap;

    public static UT_BattleCurvePoolAsset BattleCurvePool;

    /// <summary>
    /// Clearing the map rather than dropping it makes name lookups miss, so GetBattleCurve never
    /// reaches the nulled pool.
    /// </summary>
    public static void UnloadBattleCurves()
    {
        if (s_battleCurvePoolId != -1L)
        {
            CoreSetting.m_kResourceLoader.ReleaseAsset(s_battleCurvePoolId);
        }
        if (BattleCurveIndexMap != null)
        {
            BattleCurveIndexMap.Clear();
        }
        BattleCurvePool = null;
    }

    /// <summary>
    /// Two-step lookup: the name gives an index through the map, and the index picks the curve from
    /// kCurves.
    /// </summary>
    public static AnimationCurve GetBattleCurve(string curveName)
    {
        if (BattleCurveIndexMap != null && BattleCurveIndexMap.ContainsKey(curveName))
        {
            int index = BattleCurveIndexMap[curveName];
            return BattleCurvePool.kCurves[index];
        }
        return null;
    }

    /// <summary>
    /// Returns null for a negative or out-of-range index, or a missing pool, instead of throwing.
    /// </summary>
    public static AnimationCurve GetBattleCurveByIndex(int index)
    {
        if (index >= 0 && BattleCurvePool != null && BattleCurvePool.kCurves.Count > index)
        {
            return BattleCurvePool.kCurves[index];
        }
        return null;
    }

    /// <summary>
    /// Returns -1 for an unknown name or before loading. GetBattleCurveByIndex and
    /// EvaluateBattleCurve reject that value, so a name can be resolved once and the index reused.
    /// </summary>
    public static int GetBattleCurveIndex(string curveName)
    {
        if (BattleCurveIndexMap != null && BattleCurveIndexMap.ContainsKey(curveName))
        {
            return BattleCurveIndexMap[curveName];
        }
        return -1;
    }

    /// <summary>
    /// A missing curve evaluates to 0, which callers cannot tell apart from a curve whose value is
    /// 0 at that time.
    /// </summary>
    public static float EvaluateBattleCurve(int index, float time)
    {
        if (index < 0 || BattleCurvePool == null || BattleCurvePool.kCurves.Count <= index)
        {
            return 0f;
        }
        return BattleCurvePool.kCurves[index].Evaluate(time);
    }

    /// <summary>
    /// Each flag decides whether its value is applied, so one call can change the text, the color,
    /// both or neither.
    /// </summary>
    public static void SetText(Text label, string text, bool setText, Color color, bool setColor)
    {
        if(setText)
        {
            label.text = text;
        }
        if(setColor)
        {
            label.color = color;
        }
    }

    private static bool s_debugEnabled = false;

    public static void SetDebugEnabled(bool enabled)
    {
        s_debugEnabled = enabled;
    }

    public static void DebugLog(string message)
    {
        if(s_debugEnabled)
        {
        }
    }

    public static void DebugPause()
    {
        if (s_debugEnabled)
        {
        }
    }

    /// <summary>
    /// The center moves only along local Y; x and z are reset to 0 on every call.
    /// </summary>
    public static void SetCapsuleCollider(CapsuleCollider collider, float centerY, float radius, float height)
    {
        collider.radius = radius;
        collider.height = height;
        collider.center = new Vector3(0f, centerY, 0f);
    }

    /// <summary>
    /// Only kinematic == 1 makes the body kinematic; 0, 2 or -1 all leave it dynamic. Gravity,
    /// interpolation, collision detection and constraints are overwritten on every call, replacing
    /// any earlier settings on this body.
    /// </summary>
    public static void SetupRigidbody(Rigidbody rigidbody, float mass, float drag, int kinematic)
    {
        rigidbody.useGravity = true;
        rigidbody.isKinematic = kinematic == 1;
        rigidbody.mass = mass;
        rigidbody.drag = drag;
        rigidbody.interpolation = RigidbodyInterpolation.None;
        rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
        rigidbody.constraints = RigidbodyConstraints.None;
    }

    /// <summary>
    /// Checks x and z separately, so the area is a square rather than a circle, and height is
    /// ignored. Offsets of 3 on both axes with range 3 pass, even though the flat distance is about
    /// 4.24.
    /// </summary>
    public static bool IsNearXZ(Transform first, Transform second, float range)
    {
        Vector3 position = first.position;
        Vector3 position2 = second.position;
        float num = Mathf.Abs(position.x - position2.x);
        float num2 = Mathf.Abs(position.z - position2.z);
        if (num <= range && num2 <= range)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same square test as IsNearXZ, measured against a fixed point on the XZ plane.
    /// </summary>
    public static bool IsNearPointXZ(Transform transform, float x, float z, float range)
    {
        Vector3 position = transform.position;
        float num = Mathf.Abs(position.x - x);
        float num2 = Mathf.Abs(position.z - z);
        if (num <= range && num2 <= range)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// GetComponentInChildren also checks the object itself and returns the first Animator found. A
    /// disabled Animator is switched back on before CrossFade, whose 1 is a normalized transition
    /// length equal to one full length of the current state.
    /// </summary>
    public static void PlayAnimation(GameObject gameObject, string stateName)
    {
        Animator componentInChildren = gameObject.GetComponentInChildren<Animator>();
        if ((bool)componentInChildren)
        {
            if (!componentInChildren.enabled)
            {
                componentInChildren.enabled = true;
            }
            componentInChildren.CrossFade(stateName, 1f);
        }
    }

    /// <summary>
    /// depthTest is false, so the line shows through geometry. It lasts duration seconds and
    /// appears only where Debug.DrawLine output is displayed.
    /// </summary>
    public static void DrawDebugLine(Vector3 start, Vector3 end, Color color, float duration = 2f)
    {
        Debug.DrawLine(start, end, color, duration, false);
    }

    public static float GetDrawCalls()
    {
        return Singleton<QS_ProfilerRecord>.Instance.DrawCalls();
    }

    public static float GetTotalUsedMemory()
    {
        return Singleton<QS_ProfilerRecord>.Instance.TotalUsedMemory();
    }

    public static void SetRadialBlur(Vector3 center, int curveIndex, float strength, float duration)
    {
        if (RD_RenderEffectController.Instance != null)
        {
            AnimationCurve animationCurve = GetBattleCurveByIndex(curveIndex);
            RD_RenderEffectController.Instance.SetRadialBlurParams(center, animationCurve, strength, duration);
        }
    }

    public static void SetPostAreaTrigger(int areaId, bool enabled)
    {
        if (RD_RenderEffectController.Instance != null)
        {
            RD_RenderEffectController.Instance.SetPostAreaTrigger(areaId, enabled);
        }
    }

    /// <summary>
    /// Rounded to two decimals, so 1.2345 becomes 1.23.
    /// </summary>
    public static float GetBandwidth()
    {
        return (float)Math.Round((double)JobDefine.Bandwidth, 2);
    }

    /// <summary>
    /// Returns both values from UserMemoryProfiler in a two-element array, in output order, each
    /// rounded to two decimals.
    /// </summary>
    public static float[] GetUserMemory()
    {
        float num;
        float num2;
        SingletonMonoBehaviour<MemoryBufferFactory>.Instance.UserMemoryProfiler(out num, out num2);
        return new float[]
        {
            (float)Math.Round((double)num, 2),
            (float)Math.Round((double)num2, 2)
        };
    }

    /// <summary>
    /// LuaMemory is invoked, divided by 1024 and rounded to two decimals, so 3584 becomes 3.5.
    /// </summary>
    public static float GetLuaMemory()
    {
        return (float)Math.Round(Singleton<QS_ProfilerRecord>.Instance.LuaMemory.Invoke() / 1024.0, 2);
    }

    /// <summary>
    /// This cast, like those in the next two getters, drops any fraction of the profiler value.
    /// </summary>
    public static int GetSetPassCalls()
    {
        return (int)Singleton<QS_ProfilerRecord>.Instance.SetPassCalls();
    }

    public static int GetVertices()
    {
        return (int)Singleton<QS_ProfilerRecord>.Instance.Vertices();
    }

    public static int GetBatches()
    {
        return (int)Singleton<QS_ProfilerRecord>.Instance.Batches();
    }

    /// <summary>
    /// A null or empty name returns false without calling the mapper. Other names are lower-cased
    /// first, so "Main" and "main" reach the mapper as the same string.
    /// </summary>
    public static bool SwitchMultiverse(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return false;
        }
        name = name.ToLower();
        return Singleton<AssetMetaMapper>.Instance.SwitchMultiverse(name);
    }

    /// <summary>
    /// With useTerrainFallback, Obf_UU is called with false, and if that height is not valid,
    /// Obf_wU supplies one from x and z; otherwise only Obf_UU with true is used. Only y changes.
    /// If no valid height results, a valid fallbackHeight is used instead. The default,
    /// float.MinValue, never passes IsValidHeight, so y is then left as it was. For example, a
    /// result of -600 with fallbackHeight 0 gives y = 0.
    /// </summary>
    public static Vector3 SnapToGround(Vector3 position, bool useTerrainFallback, float fallbackHeight = -3.40282347E+38f)
    {
        float num;
        if (useTerrainFallback)
        {
            num = RoSpace.Obf_UU(position, false);
            if (!IsValidHeight(num))
            {
                num = RoSpace.Obf_wU(position.x, position.z);
            }
        }
        else
        {
            num = RoSpace.Obf_UU(position, true);
        }
        if (IsValidHeight(num))
        {
            position.y = num;
        }
        else if (IsValidHeight(fallbackHeight))
        {
            position.y = fallbackHeight;
        }
        return position;
    }

    /// <summary>
    /// Heights at or below -500 count as no height found.
    /// </summary>
    private static bool IsValidHeight(float height)
    {
        return height > -500f;
    }

    /// <summary>
    /// Both ends are lifted 0.5 units before Obf_xU; Vector3 is a struct, so the caller's vectors
    /// are unchanged.
    /// </summary>
    public static bool Linecast(Vector3 start, Vector3 end, int mask)
    {
        start.y += 0.5f;
        end.y += 0.5f;
        return RoSpace.Obf_xU(start, end, mask);
    }

    /// <summary>
    /// Returns 0 when no touchscreen exists. The squared length avoids a square root: a delta of
    /// (3, 4) gives 25, so compare it with a squared threshold.
    /// </summary>
    public static float GetTouchDeltaSqrMagnitude()
    {
        Touchscreen current = Touchscreen.current;
        if (current == null)
        {
            return 0f;
        }
        return ((InputControl<Vector2>)current.delta).ReadValue().sqrMagnitude;
    }

    /// <summary>
    /// AES in CBC mode with PKCS7 padding, using key and iv as their UTF-8 bytes. The key must come
    /// to 16, 24 or 32 bytes and the iv to 16, or setting them throws, and a non-ASCII character
    /// counts as several bytes. The result is Base64: 5 plaintext bytes pad to one 16-byte block,
    /// which encodes to 24 characters.
    /// </summary>
    public static string Encrypt(string plainText, string key, string iv)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(key);
        byte[] bytes2 = Encoding.UTF8.GetBytes(iv);
        byte[] bytes3 = Encoding.UTF8.GetBytes(plainText);

        using (Aes aes = Aes.Create())
        {
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = bytes;
            aes.IV = bytes2;

            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            using (MemoryStream msEncrypt = new MemoryStream())
            using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
            {
                csEncrypt.Write(bytes3, 0, bytes3.Length);
                // FlushFinalBlock writes the last padded block; reading the stream before it would
                // leave that block out.
                csEncrypt.FlushFinalBlock();

                byte[] encryptedBytes = msEncrypt.ToArray();
                return Convert.ToBase64String(encryptedBytes);
            }
        }
    }

    public static string Decrypt(string cipherText, string key, string iv)
    {
        // Text starting with RO3_RECOVERY_JSON: is returned without that prefix and is never
        // decrypted, so key and iv play no part for it.
        if (cipherText != null && cipherText.StartsWith("RO3_RECOVERY_JSON:", StringComparison.Ordinal))
        {
            return cipherText.Substring("RO3_RECOVERY_JSON:".Length);
        }

        byte[] bytes = Encoding.UTF8.GetBytes(key);
        byte[] bytes2 = Encoding.UTF8.GetBytes(iv);
        // All other input must be Base64 produced by Encrypt with the same key and iv;
        // FromBase64String throws on null or malformed text.
        byte[] cipherBytes = Convert.FromBase64String(cipherText);

        using (Aes aes = Aes.Create())
        {
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = bytes;
            aes.IV = bytes2;

            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            using (MemoryStream msDecrypt = new MemoryStream(cipherBytes))
            using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
            using (MemoryStream msResult = new MemoryStream())
            {
                // CopyTo drains the decrypting stream, which strips the PKCS7 padding, before the
                // bytes are read back as UTF-8.
                csDecrypt.CopyTo(msResult);
                byte[] resultBytes = msResult.ToArray();
                return Encoding.UTF8.GetString(resultBytes);
            }
        }
    }
}
