/*
 * Builds a fixed GameObject hierarchy inside the creator scene on demand and reports how much of
 * it had to be made. Ensure forwards to EnsureScene, which leaves any scene that is not a valid,
 * loaded sc_creator_002 untouched. Otherwise it walks the hierarchy through the GetOrCreate
 * helpers and GetOrAdd. Each of these reuses what it finds by name or type and raises a shared ref
 * counter only when it creates something. Because everything is looked up first, a second call
 * over a complete hierarchy creates nothing and returns 0.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

public static class CreatorSceneScaffold
{
    private const string SCENE_NAME = "sc_creator_002";
    /// <summary>
    /// Number of selectable options. It drives both the six Select_Timeline_N_01 camera groups and
    /// the six numbered children of SelectRoleNode, so changing it changes both sets together.
    /// </summary>
    private const int OPTION_COUNT = 6;

    public static int Ensure(Scene sceneValue)
    {
        return EnsureScene(sceneValue);
    }

    private static int EnsureScene(Scene sceneValue)
    {
        // If any of the three checks fails, the method returns 0 before anything is created, so a
        // call for another or unloaded scene does nothing.
        if (!sceneValue.IsValid() || !sceneValue.isLoaded || sceneValue.name != SCENE_NAME)
        {
            return 0;
        }

        // Running total of GameObjects, components and meshes created by this call. Every helper
        // takes it by ref and adds one per creation, never for things it finds.
        int tCreated = 0;
        var tCameraRoot = GetOrCreateRoot(sceneValue, "CameraRoot", true, ref tCreated);
        GetOrAdd<CinemachineVirtualCamera>(GetOrCreateChild(tCameraRoot.transform, "CreateVirtualCamera", true, ref tCreated), ref tCreated);
        GetOrAdd<CinemachineVirtualCamera>(GetOrCreateChild(tCameraRoot.transform, "SelectVirtualCamera", false, ref tCreated), ref tCreated);
        for (int i = 1; i <= OPTION_COUNT; ++i)
        {
            // The name is built from the loop counter, so i = 3 gives "Select_Timeline_3_01". Each
            // group is created inactive, while its Timeline and VirtualCam children are created
            // active.
            var tOptionRoot = GetOrCreateChild(tCameraRoot.transform, "Select_Timeline_" + i + "_01", false, ref tCreated);
            var tTimeline = GetOrCreateChild(tOptionRoot.transform, "Timeline", true, ref tCreated);
            GetOrAdd<PlayableDirector>(tTimeline, ref tCreated);
            var tVCam = GetOrCreateChild(tTimeline.transform, "VirtualCam", true, ref tCreated);
            GetOrAdd<CinemachineVirtualCamera>(tVCam, ref tCreated);
            GetOrAdd<Animator>(tVCam, ref tCreated);
        }

        // A second root carries the scene's own name. GetOrCreatePath splits "_Model/Low" and
        // reuses or creates _Model, then Low beneath it.
        var tModelLow = GetOrCreatePath(GetOrCreateRoot(sceneValue, SCENE_NAME, true, ref tCreated).transform, "_Model/Low", true, ref tCreated);
        var tSelectRoot = GetOrCreateChild(tModelLow, "SelectRoleRoot", false, ref tCreated);
        GetOrCreateChild(tSelectRoot.transform, "yuanjing", true, ref tCreated);
        var tSelectNode = GetOrCreateChild(tSelectRoot.transform, "SelectRoleNode", true, ref tCreated);
        for (int i = 1; i <= OPTION_COUNT; ++i)
        {
            // The children are named "1" to "6" by i.ToString(), and each is given an Animator.
            GetOrAdd<Animator>(GetOrCreateChild(tSelectNode.transform, i.ToString(), true, ref tCreated), ref tCreated);
        }
        GetOrAdd<Animator>(GetOrCreateChild(tSelectRoot.transform, "sc_creatorbox_floor_01", true, ref tCreated), ref tCreated);

        var tCreateRoot = GetOrCreateChild(tModelLow, "CreateRoleRoot", false, ref tCreated);
        var tFx = GetOrCreateChild(tCreateRoot.transform, "Fx_scPrefab_creator_001", true, ref tCreated);
        GetOrAdd<Animator>(GetOrCreatePath(tFx.transform, "shiban/Ani", true, ref tCreated).gameObject, ref tCreated);
        GetOrAdd<Animator>(GetOrCreateChild(tCreateRoot.transform, "CreateRoleNode", true, ref tCreated), ref tCreated);

        var tManager = GetOrCreateRoot(sceneValue, "CreateOrSelectRoleManager", true, ref tCreated);
        // The manager's reference is reassigned on every call, even when nothing was created, so
        // it points at the SelectRoleNode found or made above.
        GetOrAdd<LC_CreateOrSelectRoleManager>(tManager, ref tCreated).selectRoleNodeGameObject = tSelectNode;
        EnsureQuad(GetOrCreateChild(tManager.transform, "VideoScreen", true, ref tCreated), ref tCreated);
        // VideoScreenBG is a child of VideoScreen, and each of them gets its own quad mesh if it
        // lacks one.
        EnsureQuad(GetOrCreatePath(tManager.transform, "VideoScreen/VideoScreenBG", true, ref tCreated).gameObject, ref tCreated);

        // Logs only when something was created, so repeat calls on a complete scene stay silent.
        if (tCreated > 0)
        {
            Debug.Log("[RecoveryAndroid][CreatorSceneScaffold] scene=sc_creator_002 created=" + tCreated + " evidence=windows_runtime_hierarchy_20260728");
        }
        return tCreated;
    }

    /// <summary>
    /// Matches the first root object with exactly this name. The active flag applies only to a
    /// newly made object; an existing root keeps its own state.
    /// </summary>
    private static GameObject GetOrCreateRoot(Scene sceneValue, string name, bool active, ref int created)
    {
        var roots = sceneValue.GetRootGameObjects();
        for (int i = 0; i < roots.Length; ++i)
        {
            if (roots[i].name == name)
            {
                return roots[i];
            }
        }

        var value = new GameObject(name);
        // A new GameObject lands in the active scene, so it is moved into the target scene before
        // its active state is set.
        SceneManager.MoveGameObjectToScene(value, sceneValue);
        value.SetActive(active);
        created++;
        return value;
    }

    /// <summary>
    /// Walks the path one '/' segment at a time and creates any missing link with the same active
    /// flag. For example, "shiban/Ani" ensures shiban under the parent and Ani under shiban, then
    /// returns Ani's transform.
    /// </summary>
    private static Transform GetOrCreatePath(Transform parent, string path, bool active, ref int created)
    {
        var current = parent;
        var parts = path.Split('/');
        for (int i = 0; i < parts.Length; ++i)
        {
            current = GetOrCreateChild(current, parts[i], active, ref created).transform;
        }
        return current;
    }

    private static GameObject GetOrCreateChild(Transform parent, string name, bool active, ref int created)
    {
        // None of the names passed here contain a '/', so Find checks direct children only. If
        // several children share the name, whichever one Find returns is reused.
        var existing = parent.Find(name);
        if (existing != null)
        {
            return existing.gameObject;
        }

        var value = new GameObject(name);
        // Passing false for worldPositionStays keeps the new child at its parent's local origin,
        // with identity local rotation and scale.
        value.transform.SetParent(parent, false);
        value.SetActive(active);
        created++;
        return value;
    }

    private static T GetOrAdd<T>(GameObject value, ref int created) where T : Component
    {
        // Looks the component up by type. A component that is already present is returned as is
        // and does not count.
        var component = value.GetComponent<T>();
        if (component != null)
        {
            return component;
        }
        created++;
        return value.AddComponent<T>();
    }

    private static void EnsureQuad(GameObject value, ref int created)
    {
        var filter = GetOrAdd<MeshFilter>(value, ref created);
        GetOrAdd<MeshRenderer>(value, ref created);
        // An existing mesh is kept. The counter rises only for added components and, below, for a
        // new mesh.
        if (filter.sharedMesh != null)
        {
            return;
        }
        filter.sharedMesh = CreateQuadMesh();
        created++;
    }

    /// <summary>
    /// Builds a 1 by 1 quad centred on the origin in the XY plane, with UVs spanning 0 to 1 at the
    /// matching corners.
    /// </summary>
    private static Mesh CreateQuadMesh()
    {
        var mesh = new Mesh { name = "RecoveryAndroidVideoQuad" };
        mesh.vertices = new[]
        {
            new Vector3(-0.5f, -0.5f, 0f),
            new Vector3(0.5f, -0.5f, 0f),
            new Vector3(0.5f, 0.5f, 0f),
            new Vector3(-0.5f, 0.5f, 0f)
        };
        mesh.uv = new[]
        {
            new Vector2(0f, 0f),
            new Vector2(1f, 0f),
            new Vector2(1f, 1f),
            new Vector2(0f, 1f)
        };
        // Triangles 0-2-1 and 0-3-2 split the quad along the 0-2 diagonal. Both wind clockwise
        // when seen from the negative Z side, which Unity treats as the front face.
        mesh.triangles = new[] { 0, 2, 1, 0, 3, 2 };
        mesh.RecalculateBounds();
        return mesh;
    }
}
