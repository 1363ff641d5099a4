/*
 * Spawns debug primitives for a Lua-driven GM tool, all parented under this singleton: point
 * markers made of a sphere and a ground bar, boxes, cylinders and flat fans. Boxes and cylinders
 * are stored with a placement time. Update parks any that are older than two seconds far away
 * instead of destroying them. Their list index therefore stays valid, and a later Set...Pos call
 * can move one back and restart its timer. Spheres, bars and fans stay in place until their Clear
 * method runs. Each Clear method destroys what it tracks and empties its list, so indices start
 * again from zero.
 */
using HappyEngine.Base;
using UnityEngine;
using System.Collections.Generic;
using System;

[LuaWhiteList]
public class GMDebugShape : SingletonMonoBehaviour<GMDebugShape>
{
    /// <summary>
    /// Seconds that a box or cylinder stays in place after its last add or Set call.
    /// </summary>
    private const float kDefaultDestroyTime = 2f;
    public float sphereRadius = 0.2f;//球体
    public float cubeLength = 0.1f;//立体
    public int segments = 20;
    /// <summary>
    /// Pairs a spawned object with the Time.time at which it was last placed. Because it is a
    /// struct, it is copied out of the lists, so any change to the time must write a new value
    /// back.
    /// </summary>
    [Serializable]
    public struct TimedGameObject
    {
        public GameObject gameObject;
        public float createTime;
        
        public TimedGameObject(GameObject obj, float time)
        {
            gameObject = obj;
            createTime = time;
        }
    }
    private readonly List<Vector3> _mPositions = new List<Vector3>();
    private readonly List<GameObject> _mCubes = new List<GameObject>();
    private readonly List<GameObject> _mSpheres = new List<GameObject>();
    /// <summary>
    /// Boxes and cylinders are addressed by list index, which is the order in which they were added
    /// since the last clear.
    /// </summary>
    private readonly List<TimedGameObject> _mDebugPlynodes = new List<TimedGameObject>();
    private readonly List<TimedGameObject> _mDebugCylinders = new List<TimedGameObject>();
    private readonly List<GameObject> _mFanGameObjects = new List<GameObject>();
    
    /// <summary>
    /// Expired entries are moved, not removed, so they are moved again every frame until a Set call
    /// refreshes them. The null checks skip objects that were destroyed elsewhere.
    /// </summary>
    void Update()
    {
        float currentTime = Time.time;
        
        // 删除超时的Plynode对象
        for (int i = _mDebugPlynodes.Count - 1; i >= 0; i--)
        {
            if (currentTime - _mDebugPlynodes[i].createTime >= kDefaultDestroyTime)
            {
                if (_mDebugPlynodes[i].gameObject != null)
                {
                    _mDebugPlynodes[i].gameObject.transform.position = new Vector3(9999f, 9999f, 9999f);// 修改位置而不是销毁
                }
            }
        }
        
        // 删除超时的Cylinder对象
        for (int i = _mDebugCylinders.Count - 1; i >= 0; i--)
        {
            if (currentTime - _mDebugCylinders[i].createTime >= kDefaultDestroyTime)
            {
                if (_mDebugCylinders[i].gameObject != null)
                {
                    _mDebugCylinders[i].gameObject.transform.position = new Vector3(9999f, 9999f, 9999f);// 修改位置而不是销毁
                }
            }
        }
    }
    
    [LuaExportWhiteList]
    public void AddDebugSphereAndCube(float x, float y, float z)
    {
        Vector3 point = new Vector3(x, y, z);
        _mPositions.Add(point);
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        cube.transform.SetParent(transform);
        // The unit cube is centred on its pivot, so centring it at half the height with a y scale
        // of point.y makes a bar from the ground up to the point. For example, for (1, 4, 2) the
        // centre is (1, 2, 2) and the bar spans y 0 to 4.
        cube.transform.position = new Vector3(point.x, point.y / 2, point.z);
        cube.transform.localScale = new Vector3(cubeLength, point.y, cubeLength);
        // F3 names the object after the point with three decimals, such as (1.000, 4.000, 2.000).
        cube.name = point.ToString("F3");
        _mCubes.Add(cube);

        GameObject sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        sphere.transform.SetParent(transform);
        sphere.transform.position = point;
        // The primitive sphere is 1 unit across, so this scale sets its diameter: 0.2 gives a ball
        // 0.2 across.
        sphere.transform.localScale = Vector3.one * sphereRadius;
        sphere.name = point.ToString("F3");
        _mSpheres.Add(sphere);
    }
    [LuaExportWhiteList]
    public void ClearDebugSphereAndCube()
    {
        _mPositions.Clear();
        foreach (var cube in _mCubes)
        {
            Destroy(cube);
        }
        _mCubes.Clear();
        foreach (var sphere in _mSpheres)
        {
            Destroy(sphere);
        }
        _mSpheres.Clear();
    }
    [LuaExportWhiteList]
    public void AddDebugPolyNodes(float posx, float posy, float posz, float yaw, float halfx, float halfy, float halfz)
    {
        Vector3 pos = new Vector3(posx, posy, posz);
        Vector3 halves = new Vector3(halfx, halfy, halfz);

        GameObject shape = GameObject.CreatePrimitive(PrimitiveType.Cube);
        shape.transform.SetParent(transform);
        shape.transform.position = pos;
        // The unit cube is 1 across, so twice the half extents gives the box's full size.
        shape.transform.localScale = halves * 2f;
        // Yaw is in degrees about the Y axis only. The position above is in world space even
        // though the box is parented here.
        shape.transform.rotation = Quaternion.Euler(0, yaw, 0);
        shape.name = pos.ToString("F3");

        MeshRenderer meshRenderer = shape.GetComponent<MeshRenderer>();
        // Each box gets its own translucent copy of the material.
        meshRenderer.material = CreateTransparentMaterial(meshRenderer);

        _mDebugPlynodes.Add(new TimedGameObject(shape,Time.time));
    }
    [LuaExportWhiteList]
    public void SetDebugPolyNodesPos(int index, float posx, float posy, float posz, float yaw, float halfx, float halfy, float halfz)
    {
        // An out-of-range index, or an object that has already been destroyed, is ignored without
        // any message.
        if (index >= 0 && index < _mDebugPlynodes.Count)
        {
            var timedObj = _mDebugPlynodes[index];
            if (timedObj.gameObject != null)
            {
                Vector3 pos = new Vector3(posx, posy, posz);
                Vector3 halves = new Vector3(halfx, halfy, halfz);

                timedObj.gameObject.transform.position = pos;
                timedObj.gameObject.transform.localScale = halves * 2f;
                timedObj.gameObject.transform.rotation = Quaternion.Euler(0, yaw, 0);
                timedObj.gameObject.name = pos.ToString("F3");
                
                // Writing a fresh struct back resets the two-second timer; changing only the local
                // copy would leave the list entry's time untouched.
                var newTimedObj = new TimedGameObject(timedObj.gameObject, Time.time);
                _mDebugPlynodes[index] = newTimedObj;
            }
        }
    }
    [LuaExportWhiteList]
    public void ClearDebugPolyNodes()
    {
        foreach (var timedObj in _mDebugPlynodes)
        {
            if (timedObj.gameObject != null)
            {
                Destroy(timedObj.gameObject);
            }
        }
        // Destroy takes effect at the end of the frame, but the list empties at once, so new adds
        // start again from index zero.
        _mDebugPlynodes.Clear();
    }

    [LuaExportWhiteList]
    public void AddDebugCylinder(float posx, float posy, float posz, float radius, float height)
    {
        GameObject cylinder = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
        cylinder.transform.SetParent(transform);
        cylinder.transform.position = new Vector3(posx, posy, posz);
        // For example, radius 0.5 and height 3 give a scale of (1, 1.5, 1): 1 unit across and 3
        // tall, centred on posy because the pivot is in the middle.
        cylinder.transform.localScale = new Vector3(radius * 2f, height * 0.5f, radius * 2f);// Unity圆柱体默认高度为2，半径为0.5
        
        // The count before the add equals the new entry's index, and SetDebugCylinderPos rebuilds
        // the same name from the index.
        cylinder.name = "cylinder_" + _mDebugCylinders.Count.ToString();

        MeshRenderer meshRenderer = cylinder.GetComponent<MeshRenderer>();
        meshRenderer.material = CreateTransparentMaterial(meshRenderer);

        _mDebugCylinders.Add(new TimedGameObject(cylinder, Time.time));
    }
    [LuaExportWhiteList]
    public void SetDebugCylinderPos(int index, float posx, float posy, float posz, float radius, float height)
    {
        if (index >= 0 && index < _mDebugCylinders.Count)
        {
            var timedObj = _mDebugCylinders[index];
            if (timedObj.gameObject != null)
            {
                Vector3 pos = new Vector3(posx, posy, posz);
                
                timedObj.gameObject.transform.position = pos;
                timedObj.gameObject.transform.localScale = new Vector3(radius * 2f, height  * 0.5f, radius * 2f);
                timedObj.gameObject.name = "cylinder_"+ index.ToString();

                var newTimedObj = new TimedGameObject(timedObj.gameObject, Time.time);
                _mDebugCylinders[index] = newTimedObj;
            }
        }
    }
    [LuaExportWhiteList]
    public void ClearDebugCylinder()
    {
        foreach (var timedObj in _mDebugCylinders)
        {
            if (timedObj.gameObject != null)
            {
                Destroy(timedObj.gameObject);
            }
        }
        _mDebugCylinders.Clear();
    }

    private Material CreateTransparentMaterial(MeshRenderer meshRenderer)
    {
        // The copy is edited and returned for the caller to assign.
        Material mat = new Material(meshRenderer.material);
        
        // URP Lit/Unlit 专用透明设置
        mat.SetFloat("_Surface", 1f);       // 1 = Transparent
        // _Surface and _Blend are written unconditionally. The blend factors, depth write and
        // alpha clip below are written only where the shader declares them.
        mat.SetFloat("_Blend", 0f);          // 0 = Alpha
        
        // 大部分 URP Shader 同时使用以下属性
        if (mat.HasProperty("_SrcBlend")) 
            mat.SetFloat("_SrcBlend", (float)UnityEngine.Rendering.BlendMode.SrcAlpha);
        if (mat.HasProperty("_DstBlend")) 
            mat.SetFloat("_DstBlend", (float)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
        // Turning depth writes off keeps the translucent shape from hiding what lies behind it.
        if (mat.HasProperty("_ZWrite")) 
            mat.SetFloat("_ZWrite", 0);
        if (mat.HasProperty("_AlphaClip")) 
            mat.SetFloat("_AlphaClip", 0);
        
        // 关键字同步
        mat.DisableKeyword("_ALPHATEST_ON");
        // The keywords match alpha blending, so the shader variant agrees with the float
        // properties.
        mat.EnableKeyword("_ALPHABLEND_ON");
        mat.DisableKeyword("_ALPHAPREMULTIPLY_ON");
        
        // 渲染队列
        mat.renderQueue = 3000;
        // Queue 3000 is Unity's Transparent queue, drawn after opaque geometry. Halving the
        // colour's alpha then makes the shape half see-through.
        var matColor = mat.color;
        matColor.a = 0.5f;// 设置为50%透明
        mat.color = matColor;
        return mat;
    }
    
    [LuaExportWhiteList]
    public void AddFan(float posx, float posy, float posz, float radius, float yaw, float angle)
    {
        GameObject fan = GameObject.CreatePrimitive(PrimitiveType.Quad);
        // CreatePrimitive(Quad) already holds a MeshFilter and MeshRenderer; the fan mesh replaces the quad's.
        MeshFilter meshFilter = fan.GetComponent<MeshFilter>();
        MeshRenderer meshRenderer = fan.GetComponent<MeshRenderer>();
        
        Mesh mesh = new Mesh();
        meshFilter.mesh = mesh;
        // The custom shader material is set as sharedMaterial first, so CreateTransparentMaterial
        // copies it rather than the quad's default material.
        meshRenderer.sharedMaterial = new Material(Shader.Find("UI/UIDynamicGridMask"));
        meshRenderer.material = CreateTransparentMaterial(meshRenderer);
        // Vertex 0 is the fan's centre. The other segments + 1 vertices lie on the arc, so both
        // ends of the angle get a point.
        Vector3[] vertices = new Vector3[segments + 2];
        vertices[0] = Vector3.zero;

        // With 20 segments and an angle of 90, the step is 4.5 degrees. That puts arc points at 0,
        // 4.5, ..., 90 degrees in the local XZ plane, measured from +X toward +Z.
        float angleStep = angle / segments;
        for (int i = 0; i <= segments; i++)
        {
            float a = i * angleStep * Mathf.Deg2Rad;
            vertices[i + 1] = new Vector3(Mathf.Cos(a) * radius, 0, Mathf.Sin(a) * radius);
        }

        // Each triangle joins the centre to two neighbouring arc points: segment i uses vertices
        // 0, i + 1 and i + 2, so 20 segments need 60 indices.
        int[] triangles = new int[segments * 3];
        for (int i = 0; i < segments; i++)
        {
            triangles[i * 3] = 0;
            triangles[i * 3 + 1] = i + 1;
            triangles[i * 3 + 2] = i + 2;
        }

        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();

        //在世界坐标中定位
        fan.transform.SetParent(transform);
        fan.transform.position = new Vector3(posx,posy,posz);
        // The local arc runs from 0 to angle. Turning by an extra half angle centres it on the
        // direction that Quaternion.Euler(0, yaw, 0) turns +X to. For example, yaw 0 and angle 90
        // give an arc from -45 to 45 degrees around +X.
        fan.transform.rotation = Quaternion.Euler(0,yaw + angle * 0.5f,0);
        // Named by its list position. Fans have no timer and stay until ClearFan runs.
        fan.name = "fan_" + _mFanGameObjects.Count.ToString();
        _mFanGameObjects.Add(fan);
    }
    [LuaExportWhiteList]
    public void ClearFan()
    {
        foreach (var fan in _mFanGameObjects)
        {
            Destroy(fan);
        }
        _mFanGameObjects.Clear();
    }
}
