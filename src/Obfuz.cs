/*
 * Draws and clears debug visuals for a SceneSpaceDynamic in a Unity scene: a coloured cell mesh,
 * waypoint spheres joined by lines, and path lines that remove themselves after a set time. Show
 * creates these objects on its first call and reactivates them after that. Hide only deactivates
 * them, and DestroyAll destroys them and nulls the fields so the next Show builds them again. The
 * view's methods share the root object fields and the _markedPath list. A separate walk checker is
 * a single shared instance that keeps a height and passes it to RoSpace.Obf_Uv.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RoSceneSpace;
using SceneEditor.Scene;
using System.Linq;

class SceneSpaceDebugView
{
    private SceneSpaceDynamic _scene;

    private GameObject _gridObj;
    private GameObject _waypointObj;
    private GameObject _connectionObj;
    /// <summary>
    /// Holds the path objects made by MarkPath that still exist; an entry leaves the list when its
    /// timer fires or when DestroyAll clears it.
    /// </summary>
    private readonly List<GameObject> _markedPath = new List<GameObject>();

    public SceneSpaceDebugView(SceneSpaceDynamic scene)
    {
        this._scene = scene;
    }


    /// <summary>
    /// Walkable cells are blue. Blocked cells take their colour from attrib: 0 is cyan, 1 is yellow
    /// and any other value is red. For example, attrib 2 gives red at alpha 0.3.
    /// </summary>
    private static Color GetGridColor(bool walkable, int attrib)
    {
        Color color = Color.blue;
        if (!walkable)
        {
            color = (attrib == 0) ? Color.cyan : (attrib == 1 ? Color.yellow : Color.red);
        }
        color.a = 0.3f;
        return color;
    }

    /// <summary>
    /// Cell data is pushed to the grid on every call, but waypoints and connections are built only
    /// while _waypointObj is null, so later waypoint changes show only after DestroyAll.
    /// </summary>
    public void Show()
    {
        // 创建或激活网格可视化对象
        if (_gridObj == null)
        {
            _gridObj = new GameObject("RoSpaceGrids");
            _gridObj.transform.position = Vector3.zero + new Vector3(0, 0.5f, 0);
            _gridObj.transform.rotation = Quaternion.identity;
            _gridObj.transform.localScale = Vector3.one;
            _gridObj.AddComponent<SceneGrid>();
        }
        else
        {
            _gridObj.gameObject.SetActive(true);
        }

        var sceneGrid = _gridObj.GetComponent<SceneGrid>();
        // The origin is at zero and the cell size is 1.0, so cell (x, z) covers one world unit.
        sceneGrid.SetParams(Vector3.zero, _scene.Width, _scene.Height, 1.0f);
        for (int x = 0; x < _scene.Width; x++)
        {
            for (int z = 0; z < _scene.Height; z++)
            {
                _scene.DebugGetGridInfo(x, z, out float height, out int walkAttr);
                // A height of -500 or more counts as walkable. For example, a height of -1000 with
                // walkAttr 1 is drawn yellow.
                sceneGrid.SetGridInfo(x, z, height, GetGridColor(height >= -500f, walkAttr));
            }
        }
        sceneGrid.ComputeMesh(false);

        // 创建或激活航路点可视化对象
        if (_waypointObj == null)
        {
            _waypointObj = new GameObject("RoSpaceWayPoints");
            _waypointObj.transform.position = Vector3.zero;
            _waypointObj.transform.rotation = Quaternion.identity;
            _waypointObj.transform.localScale = Vector3.one;
            // This must run after _waypointObj is assigned, because each sphere is parented to it.
            foreach (var wp in _scene.DebugGetWayPoints())
            {
                CreateWayPointVisual(wp);
            }
            CreateConnectionVisual();
        }
        else
        {
            _waypointObj.gameObject.SetActive(true);
        }
    }

    private void CreateWayPointVisual(SpacePosition wp)
    {
        GameObject wayPoint = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        wayPoint.name = $"WayPoint_{wp.X}_{wp.Y}_{wp.Z}";
        wayPoint.transform.SetParent(_waypointObj.transform);
        // The 0.6 lift matches the one used for connection lines, so each line ends at a sphere
        // centre.
        wayPoint.transform.position = (wp.AddHeight(0.6f)).ToVector3();
        wayPoint.transform.localScale = Vector3.one;

        // 设置半透明绿色材质
        Renderer renderer = wayPoint.GetComponent<Renderer>();
        if (renderer != null)
        {
            // Each sphere gets its own material. The settings give alpha blending with no depth
            // writes, at render queue 3000, so the spheres draw after opaque geometry.
            var material = new Material(Shader.Find("Universal Render Pipeline/Lit"));
            material.color = new Color(0, 1, 0, 0.8f);
            material.SetFloat("_Surface", 1); // 设置为透明表面
            material.SetFloat("_Blend", 0); // Alpha混合
            material.SetFloat("_SrcBlend", (float)UnityEngine.Rendering.BlendMode.SrcAlpha);
            material.SetFloat("_DstBlend", (float)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
            material.SetFloat("_ZWrite", 0);
            material.renderQueue = 3000; // 透明队列
            material.EnableKeyword("_SURFACE_TYPE_TRANSPARENT");
            material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
            renderer.material = material;
        }

        // 移除碰撞器
        Collider collider = wayPoint.GetComponent<Collider>();
        if (collider != null)
        {
            // DestroyImmediate removes the collider at once, so the spheres have no collider for
            // physics or raycasts.
            GameObject.DestroyImmediate(collider);
        }
    }

    private void CreateConnectionVisual()
    {
        if (_connectionObj == null)
        {
            _connectionObj = new GameObject("RoSpaceConnections");
            // Parenting under the waypoint root means that hiding or destroying _waypointObj also
            // covers the lines; DestroyAll relies on this and only nulls _connectionObj.
            _connectionObj.transform.SetParent(_waypointObj.transform);
            _connectionObj.transform.localPosition = Vector3.zero;
            _connectionObj.transform.localRotation = Quaternion.identity;
            _connectionObj.transform.localScale = Vector3.one;
            // Each key is a start point and each entry in its list is an end point. Every pair
            // gets its own line, so a link listed in both directions is drawn twice.
            foreach (var conn in _scene.DebugGetWayPointConnections())
            {
                var from = conn.Key;
                foreach (var to in conn.Value)
                {
                    CreateLineRendererVisual(from, to);
                }
            }
        }
    }

    private void CreateLineRendererVisual(SpacePosition from, SpacePosition to)
    {
        GameObject lineObj = new GameObject($"Connection_{from.X}_{from.Y}_{from.Z}_to_{to.X}_{to.Y}_{to.Z}");
        lineObj.transform.SetParent(_connectionObj.transform);
        lineObj.transform.localPosition = Vector3.zero;
        lineObj.transform.localRotation = Quaternion.identity;
        lineObj.transform.localScale = Vector3.one;
        LineRenderer lineRenderer = lineObj.AddComponent<LineRenderer>();
        lineRenderer.useWorldSpace = true;
        lineRenderer.startWidth = 0.05f;
        lineRenderer.endWidth = 0.05f;
        lineRenderer.positionCount = 2;
        var lineColor = new Color(1, 1, 0, 0.5f);
        lineRenderer.startColor = lineColor;
        lineRenderer.endColor = lineColor;
        // If the shader is not found, the line keeps its default material, but its colours are
        // still set.
        var shader = Shader.Find("Universal Render Pipeline/Unlit");
        if (shader != null)
        {
            var material = new Material(shader);
            material.color = lineColor;
            lineRenderer.material = material;
        }
        var start = (from.AddHeight(0.6f)).ToVector3();
        var end = (to.AddHeight(0.6f)).ToVector3();
        lineRenderer.SetPosition(0, start);
        lineRenderer.SetPosition(1, end);
    }

    /// <summary>
    /// Works as a one-shot timer. It adds deltaTime every frame, and _isTimeout makes sure the
    /// callback fires only once, even if the object outlives the callback. For example, a duration
    /// of 2 at 60 fps fires after about 120 frames.
    /// </summary>
    private class AutoTimerBehaviour : MonoBehaviour
    {
        public Action<GameObject> callback;
        public float duration = 10f;
        private float _timer;
        private bool _isTimeout;
        void Update()
        {
            _timer += Time.deltaTime;
            if (!_isTimeout && _timer >= duration)
            {
                _isTimeout = true;
                callback?.Invoke(gameObject);
            }
        }
    }


    /// <summary>
    /// Only the grid and waypoint roots are deactivated. Marked paths stay visible and keep
    /// counting down.
    /// </summary>
    public void Hide()
    {
        if (_gridObj != null)
        {
            _gridObj.SetActive(false);
        }
        if (_waypointObj != null)
        {
            _waypointObj.SetActive(false);
        }
    }


    /// <summary>
    /// A path with fewer than two points draws nothing. The points get no 0.6 lift, only the given
    /// offset. For example, a duration of 5 removes the line about 5 seconds later through
    /// Auto_Destrory_Marked_Path.
    /// </summary>
    public void MarkPath(List<SpacePosition> pathPoints, Color color, float duration, Vector3 offset)
    {
        if (pathPoints == null || pathPoints.Count < 2)
        {
            return;
        }
        // The suffix is the list count at the time of creation.
        var markedPath = new GameObject($"__auto_destory_path_{_markedPath.Count}__");
        markedPath.transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
        markedPath.transform.localScale = Vector3.one;
        _markedPath.Add(markedPath);
        var timerComponent = markedPath.AddComponent<AutoTimerBehaviour>();
        timerComponent.callback = Auto_Destrory_Marked_Path;
        timerComponent.duration = duration;
        LineRenderer lineRenderer = markedPath.AddComponent<LineRenderer>();
        lineRenderer.useWorldSpace = true;
        lineRenderer.startWidth = 0.1f;
        lineRenderer.endWidth = 0.1f;
        lineRenderer.positionCount = pathPoints.Count;
        lineRenderer.startColor = color;
        lineRenderer.endColor = color;
        var shader = Shader.Find("Universal Render Pipeline/Unlit");
        if (shader != null)
        {
            var material = new Material(shader);
            material.color = color;
            lineRenderer.material = material;
        }
        for (int i = 0; i < pathPoints.Count; i++)
        {
            lineRenderer.SetPosition(i, pathPoints[i].ToVector3() + offset);
        }
    }

    /// <summary>
    /// This runs from the timer's Update on the target. Removing the target from the list before
    /// destroying it stops DestroyAll from destroying it a second time.
    /// </summary>
    void Auto_Destrory_Marked_Path(GameObject target)
    {
        _markedPath.Remove(target);
        GameObject.DestroyImmediate(target);
    }

    public void DestroyAll()
    {
        // 销毁所有创建的GameObject
        if (_gridObj != null)
        {
            GameObject.DestroyImmediate(_gridObj);
            _gridObj = null;
        }
        if (_waypointObj != null)
        {
            GameObject.DestroyImmediate(_waypointObj);
            _waypointObj = null;
            // The connection root is a child of the waypoint root, so it was destroyed along with
            // it.
            _connectionObj = null;
        }
        foreach (var obj in _markedPath)
        {
            GameObject.DestroyImmediate(obj);
        }
        _markedPath.Clear();
    }
}

/// <summary>
/// Instance(walk) overwrites the height on the single shared object, so every holder sees the value
/// from the most recent call.
/// </summary>
public class SegmentWalkChecker : ISegmentPointChecker
{
    private static readonly SegmentWalkChecker _instance = new SegmentWalkChecker();

    private SegmentWalkChecker()
    {
    }

    public static SegmentWalkChecker Instance(float walk)
    {
        _instance.walkableHeight = walk;
        return _instance;
    }

    private float walkableHeight = 0f;
    public float WalkableHeight { get { return walkableHeight; } }
    /// <summary>
    /// The 2D point's X and Y are passed as the first and third arguments, with the stored height
    /// between them.
    /// </summary>
    public bool IsWalkable(System.Numerics.Vector2 point, float min, float max)
    {
        return RoSpace.Obf_Uv(point.X, walkableHeight, point.Y);
    }

    public void Reset()
    {
    }
}
