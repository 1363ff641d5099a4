/*
 * Static helpers that turn the long ids of UT_ResourceLoadManager into Unity objects and act on
 * them, plus thin wrappers over the manager's load, unload and lookup calls. Most per-object
 * helpers resolve the id through GetComponentById, which requires the id to map to a GameObject
 * and then fetches a component from it. When the id is unknown or maps to something else, they do
 * nothing or return null. Animator lookups instead ask the manager for an object of a given type
 * through GetObjectByType. BeginResourceLoading and EndResourceLoading are meant as a pair around
 * a loading phase, toggling delayed unloading and the background loading priority together.
 */
using HappyEngine;
using HappyEngine.HLAsset;
using System;
using System.Collections.Generic;

[UnityEngine.Scripting.Preserve]
public class UT_ResourceUtils
{
    /// <summary>
    /// Resolves the id to the GameObject itself, not a component, so ids of other assets or unknown
    /// ids are ignored. SetActive is called only when activeSelf differs, which compares the
    /// object's own flag and ignores whether a parent is inactive.
    /// </summary>
    public static void SetActive(long id, bool active)
    {
        UnityEngine.Object obj = UT_ResourceLoadManager.Instance.GetIDObject(id);
        if (obj == null)
        {
            return;
        }
        UnityEngine.GameObject gameObject = obj as UnityEngine.GameObject;
        if (gameObject == null)
        {
            return;
        }
        if (gameObject.activeSelf != active)
        {
            gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// Transform.Find matches a direct child by name, or a slash-separated path such as "Body/Head"
    /// for deeper children. It returns null when nothing matches, just as this method does when the
    /// id does not resolve.
    /// </summary>
    public static UnityEngine.Transform FindChild(long id, string childName)
    {
        UnityEngine.Transform transform = GetComponentById<UnityEngine.Transform>(id);
        if (transform == null)
        {
            return null;
        }
        return transform.Find(childName);
    }

    /// <summary>
    /// A null parent leaves the object where it is. Passing false for worldPositionStays keeps the
    /// local position, rotation and scale values, so the object's world pose changes to follow the
    /// new parent.
    /// </summary>
    public static void SetParent(long id, UnityEngine.Transform parent)
    {
        if (parent == null)
        {
            return;
        }
        UnityEngine.Transform transform = GetComponentById<UnityEngine.Transform>(id);
        if (transform == null)
        {
            return;
        }
        transform.SetParent(parent, false);
    }

    /// <summary>
    /// Local space, relative to the current parent, unlike SetPosition, which writes world
    /// coordinates.
    /// </summary>
    public static void SetLocalPosition(long id, UnityEngine.Vector3 position)
    {
        UnityEngine.Transform transform = GetComponentById<UnityEngine.Transform>(id);
        if (transform == null)
        {
            return;
        }
        transform.localPosition = position;
    }

    public static void SetLocalPosition(long id, float x, float y, float z)
    {
        UnityEngine.Transform transform = GetComponentById<UnityEngine.Transform>(id);
        if (transform == null)
        {
            return;
        }
        transform.localPosition = new UnityEngine.Vector3(x, y, z);
    }

    /// <summary>
    /// The offset is applied in world space: adding (0, 1, 0) raises the object one unit along
    /// world Y, whatever its parent's rotation or scale.
    /// </summary>
    public static void AddPosition(long id, UnityEngine.Vector3 offset)
    {
        UnityEngine.Transform transform = GetComponentById<UnityEngine.Transform>(id);
        if (transform == null)
        {
            return;
        }
        transform.position += offset;
    }

    public static void AddPosition(long id, float x, float y, float z)
    {
        UnityEngine.Transform transform = GetComponentById<UnityEngine.Transform>(id);
        if (transform == null)
        {
            return;
        }
        transform.position += new UnityEngine.Vector3(x, y, z);
    }

    /// <summary>
    /// World-space counterpart of SetLocalPosition; Unity works out the matching local position
    /// from the current parent.
    /// </summary>
    public static void SetPosition(long id, UnityEngine.Vector3 position)
    {
        UnityEngine.Transform transform = GetComponentById<UnityEngine.Transform>(id);
        if (transform == null)
        {
            return;
        }
        transform.position = position;
    }

    public static void SetPosition(long id, float x, float y, float z)
    {
        UnityEngine.Transform transform = GetComponentById<UnityEngine.Transform>(id);
        if (transform == null)
        {
            return;
        }
        transform.position = new UnityEngine.Vector3(x, y, z);
    }

    /// <summary>
    /// Degrees relative to the parent. Unity stores a quaternion, so reading localEulerAngles back
    /// can give an equivalent triple: setting (-90, 0, 0) reads back as (270, 0, 0).
    /// </summary>
    public static void SetLocalEulerAngles(long id, UnityEngine.Vector3 angles)
    {
        UnityEngine.Transform transform = GetComponentById<UnityEngine.Transform>(id);
        if (transform == null)
        {
            return;
        }
        transform.localEulerAngles = angles;
    }

    public static void SetLocalEulerAngles(long id, float x, float y, float z)
    {
        UnityEngine.Transform transform = GetComponentById<UnityEngine.Transform>(id);
        if (transform == null)
        {
            return;
        }
        transform.localEulerAngles = new UnityEngine.Vector3(x, y, z);
    }

    /// <summary>
    /// Uses GetComponent on the id's GameObject, so only a component on that object itself counts,
    /// not one on a child.
    /// </summary>
    public static LA_LuaComponent GetLuaComponent(long id)
    {
        return GetComponentById<LA_LuaComponent>(id);
    }

    public static RD_VisibleBase GetVisibleBase(long id)
    {
        return GetComponentById<RD_VisibleBase>(id);
    }

    /// <summary>
    /// Prefers an RD_Visible_UniversalAnimator stored under the id, looked up by type through the
    /// manager. Only then does it fall back to an RD_Visible_Animator component on the id's
    /// GameObject. Returning the universal type as RD_Visible_Animator compiles because it derives
    /// from that class, so callers get either kind through one return type.
    /// </summary>
    public static RD_Visible_Animator GetVisibleAnimator(long id)
    {
        RD_Visible_UniversalAnimator rD_Visible_UniversalAnimator = GetObjectByType<RD_Visible_UniversalAnimator>(id);
        if (rD_Visible_UniversalAnimator != null)
        {
            return rD_Visible_UniversalAnimator;
        }
        return GetComponentById<RD_Visible_Animator>(id);
    }

    private static RD_Visible_UniversalAnimator ConvertToUniversalAnimator(RD_Visible_Animator animator)
    {
        if (animator == null)
        {
            return null;
        }
        RD_Visible_UniversalAnimator rD_Visible_UniversalAnimator = animator.gameObject.AddComponent<RD_Visible_UniversalAnimator>();
        CopyAnimatorFields(animator, rD_Visible_UniversalAnimator);
        if (UnityEngine.Application.isEditor)
        {
            UnityEngine.Object.DestroyImmediate(animator);
        }
        else
        {
            UnityEngine.Object.Destroy(animator);
        }
        return rD_Visible_UniversalAnimator;
    }

    private static void CopyAnimatorFields(RD_Visible_Animator source, RD_Visible_UniversalAnimator target)
    {
        Type type = typeof(RD_VisibleBase);
        Type type2 = typeof(RD_Visible_Animator);
        System.Reflection.FieldInfo field = type.GetField("m_kAnimatorComponent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        UnityEngine.Animator value = (UnityEngine.Animator)(field?.GetValue(source));
        field?.SetValue(target, value);
        System.Reflection.FieldInfo field2 = type.GetField("m_kBoneTransList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
        List<UnityEngine.Transform> value2 = (List<UnityEngine.Transform>)(field2?.GetValue(source));
        field2?.SetValue(target, value2);
        System.Reflection.FieldInfo field3 = type2.GetField("m_kControllerDataPath", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        string value3 = (string)(field3?.GetValue(source));
        field3?.SetValue(target, value3);
        System.Reflection.FieldInfo field4 = type2.GetField("m_kAnimationStateAdditionalDataPath", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        string value4 = (string)(field4?.GetValue(source));
        field4?.SetValue(target, value4);
    }

    /// <summary>
    /// Unlike GetVisibleAnimator there is no fallback: an id that holds only a plain
    /// RD_Visible_Animator yields null.
    /// </summary>
    public static RD_Visible_UniversalAnimator GetUniversalAnimator(long id)
    {
        return GetObjectByType<RD_Visible_UniversalAnimator>(id);
    }

    public static TMPro.TextMeshProUGUI GetTextMeshPro(long id)
    {
        return GetComponentById<TMPro.TextMeshProUGUI>(id);
    }

    /// <summary>
    /// Shared resolver for most helpers above. The id must map to a GameObject, so an id whose
    /// stored object is a component, texture or other asset returns null even though the id is
    /// valid. GetComponent then returns the first T on that object.
    /// </summary>
    private static T GetComponentById<T>(long id) where T : UnityEngine.Component
    {
        UnityEngine.Object iDObject = UT_ResourceLoadManager.Instance.GetIDObject(id);
        if (iDObject == null)
        {
            return null;
        }
        UnityEngine.GameObject gameObject = iDObject as UnityEngine.GameObject;
        if (gameObject == null)
        {
            return null;
        }
        return gameObject.GetComponent<T>();
    }

    /// <summary>
    /// Asks the manager for the stored object already typed as T instead of going through a
    /// GameObject. The cast to UnityEngine.Object makes == use Unity's overloaded equality, so a
    /// destroyed component also counts as null.
    /// </summary>
    private static T GetObjectByType<T>(long id) where T : UnityEngine.Component
    {
        T iDObjectByType = UT_ResourceLoadManager.Instance.GetIDObjectByType<T>(id);
        if ((UnityEngine.Object)iDObjectByType == null)
        {
            return null;
        }
        return iDObjectByType;
    }

    /// <summary>
    /// Unlike the loads below, this hands back raw bytes from the manager rather than an id.
    /// </summary>
    public static byte[] LoadUserData(string path)
    {
        return UT_ResourceLoadManager.Instance.LoadUserData(path);
    }

    /// <summary>
    /// Returns an id, and the callback also receives a long id rather than the object. Callers
    /// resolve that id with GetObject or the typed helpers above.
    /// </summary>
    public static long LoadObjectToId(string path, Action<long> callback)
    {
        return UT_ResourceLoadManager.Instance.LoadUObjectToID(path, callback);
    }

    /// <summary>
    /// Same manager call as LoadObjectToId but with a load group tag, NormalLoad unless the caller
    /// picks another.
    /// </summary>
    public static long LoadAsset(string path, Action<long> callback, LoadGroupTag groupTag = LoadGroupTag.NormalLoad)
    {
        return UT_ResourceLoadManager.Instance.LoadUObjectToID(path, callback, groupTag);
    }

    /// <summary>
    /// The integer index is mapped through RD_Utils.m_kHudSpriteIndexMappingName to the name that
    /// is loaded. Every HUD sprite load uses s_hudSpriteLoadGroup instead of the default group.
    /// </summary>
    public static long LoadHudSprite(int index, Action<long> callback)
    {
        string spriteName = RD_Utils.m_kHudSpriteIndexMappingName[index];
        return UT_ResourceLoadManager.Instance.LoadUObjectToID(spriteName, callback, s_hudSpriteLoadGroup);
    }

    /// <summary>
    /// Goes to BaseLoadUObjectToID with an explicit LoadType, and its callback receives the
    /// UnityEngine.Object itself instead of an id.
    /// </summary>
    public static long LoadObject(string path, LoadType loadType, Action<UnityEngine.Object> callback, LoadGroupTag groupTag)
    {
        return UT_ResourceLoadManager.Instance.BaseLoadUObjectToID(path, loadType, callback, groupTag);
    }

    /// <summary>
    /// Overload whose int option is passed unchanged to the manager.
    /// </summary>
    public static long LoadObjectToId(string path, int option, Action<long> callback)
    {
        return UT_ResourceLoadManager.Instance.LoadUObjectToID(path, option, callback);
    }

    /// <summary>
    /// Takes the same id that the id-returning loads above handed out.
    /// </summary>
    public static void UnloadObject(long id)
    {
        UT_ResourceLoadManager.Instance.UnLoadUObjectByID(id);
    }

    public static UnityEngine.Object GetObject(long id)
    {
        return UT_ResourceLoadManager.Instance.GetIDObject(id);
    }

    /// <summary>
    /// Returns a plain object from the manager's data lookup for the id, as opposed to the
    /// UnityEngine.Object that GetObject returns.
    /// </summary>
    public static object GetDataObject(long id)
    {
        return UT_ResourceLoadManager.Instance.GetDataObjById(id);
    }

    /// <summary>
    /// Pair with EndResourceLoading. It turns on delayed unloading and raises
    /// Application.backgroundLoadingPriority to High, which lets background asset loading take more
    /// time per frame.
    /// </summary>
    public static void BeginResourceLoading()
    {
        UT_ResourceLoadManager.Instance.SetDelayUnloadEnabled(true);
        UnityEngine.Application.backgroundLoadingPriority = UnityEngine.ThreadPriority.High;
    }

    /// <summary>
    /// Restores Normal priority rather than whatever value was set before BeginResourceLoading, and
    /// turns delayed unloading back off.
    /// </summary>
    public static void EndResourceLoading()
    {
        UT_ResourceLoadManager.Instance.SetDelayUnloadEnabled(false);
        UnityEngine.Application.backgroundLoadingPriority = UnityEngine.ThreadPriority.Normal;
    }

    /// <summary>
    /// Switches AssetMetaMapper to PC load mode, replaces its quality resolver with a lambda
    /// returning 13, and sets RD_Utils.UsePCResourceInEditor. DisablePCResources resets the flag
    /// and the resolver but makes no call on the mapper's load mode.
    /// </summary>
    public static void EnablePCResources()
    {
        HappyEngine.Base.Singleton<HappyEngine.Runtime.NewRuntimeSystem.AssetMetaMapper>.Instance.SetPCLoadMode();
        HappyEngine.Runtime.NewRuntimeSystem.AssetMetaMapper.CustomQualityResolver = (() => 13);
        RD_Utils.UsePCResourceInEditor = true;
    }

    public static void DisablePCResources()
    {
        RD_Utils.UsePCResourceInEditor = false;
        HappyEngine.Runtime.NewRuntimeSystem.AssetMetaMapper.CustomQualityResolver = (() => 11);
    }

    /// <summary>
    /// The 2x2 texture is only a starting size: LoadImage replaces its size and pixels with those
    /// of the decoded PNG or JPG data, so a 128x64 file yields a 128x64 texture. On a decode
    /// failure the out value is reset to null, so callers never receive the undecoded texture.
    /// </summary>
    public static bool TryLoadTexture(byte[] data, out UnityEngine.Texture2D texture)
    {
        if (data.IsNullOrEmpty())
        {
            texture = null;
            return false;
        }
        texture = new UnityEngine.Texture2D(2, 2);
        if (!texture.LoadImage(data))
        {
            texture = null;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Decodes through TryLoadTexture, then wraps the whole texture in a sprite pivoted at its
    /// center. A 128x64 image gives the rect (0, 0, 128, 64) and pivot (0.5, 0.5), with
    /// Sprite.Create's default pixels per unit.
    /// </summary>
    public static bool TryLoadSprite(byte[] data, out UnityEngine.Sprite sprite)
    {
        if (data.IsNullOrEmpty())
        {
            sprite = null;
            return false;
        }
        UnityEngine.Texture2D texture;
        if (TryLoadTexture(data, out texture))
        {
            sprite = UnityEngine.Sprite.Create(texture, new UnityEngine.Rect(0f, 0f, texture.width, texture.height), new UnityEngine.Vector2(0.5f, 0.5f));
            return true;
        }
        sprite = null;
        return false;
    }

    /// <summary>
    /// Fixed group tag shared by all LoadHudSprite calls, set from a raw enum value rather than a
    /// named member.
    /// </summary>
    private static LoadGroupTag s_hudSpriteLoadGroup = (LoadGroupTag)1;
}
