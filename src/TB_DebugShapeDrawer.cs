/*
 * Keeps debug lines, quads, circles and sector shapes in persistent lists on a lazily created
 * singleton. Each time the URP feature invokes the registered OnDrawAction, the shapes are rebuilt
 * into one triangle mesh drawn with a shared alpha-blended, two-sided material. The static
 * Add/Draw methods queue a shape only after m_kInited confirms a main camera and an active
 * feature. Queued shapes are redrawn on every call until a Flash method clears them. During a
 * draw, quads, circles and sectors write filled triangles directly and queue their outlines as
 * segments, which DrawLine then expands into camera-facing strips. A running vertex offset
 * threaded through the Draw methods keeps each shape's indices pointing at its own vertices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

/// <summary>
/// Instances come only through Singleton because the constructor is private.
/// </summary>
public class TB_DebugShapeDrawer : IDisposable
{
    /// <summary>
    /// Main camera shared with URP_DrawerBootstrapper; OnDrawAction uses its forward axis to orient
    /// line strips.
    /// </summary>
    public static Camera CamMain;

    private static TB_DebugShapeDrawer s_kSingleton;
    private bool m_bDisposed;
    private static Material m_kDebugMaterial;

    /// <summary>
    /// Touching Singleton the first time builds the instance, and its Init hooks OnDrawAction into
    /// URP_DebugShapeDrawer, so the first queued shape also registers the draw callback.
    /// </summary>
    public static TB_DebugShapeDrawer Singleton
    {
        get
        {
            if (s_kSingleton == null)
            {
                s_kSingleton = new TB_DebugShapeDrawer();
            }

            return s_kSingleton;
        }
    }

    /// <summary>
    /// Lines from DrawDebugLine; like the other three shape lists it survives draws until a Flash
    /// method clears it.
    /// </summary>
    private readonly List<LineShape> m_kLineDebugshapes = new List<LineShape>();
    /// <summary>
    /// Outline segments generated during one OnDrawAction call; emptied at the start of each call.
    /// </summary>
    private readonly List<LineShape> m_kLineVertices = new List<LineShape>();
    private readonly List<QuadShape> quawDeBugList = new List<QuadShape>();
    private readonly List<CircleShape> m_kDebugCircleshape = new List<CircleShape>();
    private readonly List<AnnularSectorShape> kAnnularSectorDebugList = new List<AnnularSectorShape>();
    private readonly Mesh m_kCombinedMesh = new Mesh();
    /// <summary>
    /// Per-draw mesh buffers: positions and colours grow in step, with one colour per vertex, and
    /// indices refer to positions through the running offset.
    /// </summary>
    private readonly List<int> m_kLineIndices = new List<int>();
    private readonly List<Vector3> m_kLineVertexPos = new List<Vector3>();
    private readonly List<Color> m_kLineVertexColors = new List<Color>();

    private TB_DebugShapeDrawer()
    {
        Init();
    }

    private void Init()
    {
        if (s_kSingleton == null)
        {
            s_kSingleton = this;
        }

        CreateDebugMaterial();
        // Hints to Unity that this mesh is rewritten often, as it is on every draw.
        m_kCombinedMesh.MarkDynamic();
        // Plain assignment, so the latest instance replaces any earlier callback.
        URP_DebugShapeDrawer.m_kDrawAction = OnDrawAction;
    }

    /// <summary>
    /// Empties the shape queues and outline list and sets the disposed flag; the mesh, shared
    /// material and callback registration are not touched.
    /// </summary>
    public void Dispose()
    {
        if (m_bDisposed)
        {
            return;
        }

        m_kLineDebugshapes.Clear();
        quawDeBugList.Clear();
        m_kDebugCircleshape.Clear();
        kAnnularSectorDebugList.Clear();
        m_kLineVertices.Clear();
        m_bDisposed = true;
        GC.SuppressFinalize(this);
    }

    ~TB_DebugShapeDrawer()
    {
        Dispose();
    }

    private static void CreateDebugMaterial()
    {
        if (m_kDebugMaterial != null)
        {
            return;
        }

        // Hidden/Internal-Colored renders vertex colours; HideAndDontSave keeps the material out
        // of the hierarchy and out of saved scenes.
        m_kDebugMaterial = new Material(Shader.Find("Hidden/Internal-Colored"))
        {
            hideFlags = HideFlags.HideAndDontSave
        };
        // Standard alpha blending, culling off so triangle winding cannot hide a face, and no
        // depth writes so translucent shapes do not mask each other.
        m_kDebugMaterial.SetInt("_SrcBlend", (int)BlendMode.SrcAlpha);
        m_kDebugMaterial.SetInt("_DstBlend", (int)BlendMode.OneMinusSrcAlpha);
        m_kDebugMaterial.SetInt("_Cull", (int)CullMode.Off);
        m_kDebugMaterial.SetInt("_ZWrite", 0);
    }

    /// <summary>
    /// Every public Add/Draw call goes through this check, so shapes are dropped while there is no
    /// main camera (CamMain, taken from LC_WorldManager) or the feature is not active; it logs on
    /// each failed call.
    /// </summary>
    public static bool m_kInited()
    {
        // Unity compares a destroyed camera equal to null, so a lost camera is fetched again here.
        if (CamMain == null)
        {
            CamMain = LC_WorldManager.Instance.m_kMainCamera;
        }

        // 检查相机有效性
        if (CamMain == null)
        {
            Debug.LogError($"【MainCamera】未找到，请确保 LC_WorldManager.Instance.m_kMainCamera 正确赋值");
            return false;
        }

        if (!URP_DrawerBootstrapper.bUrpFeatureActive())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 这个方法是核心 出现问题要看摄像机挂载的Feature是否有问题
    /// </summary>
    public bool OnDrawAction(CommandBuffer cmd)
    {
        // Returns false without drawing when no command buffer is given; otherwise rebuilds the
        // whole mesh from the queues and records a single DrawMesh into cmd.
        if (cmd == null)
        {
            return false;
        }

        if (m_kCombinedMesh == null)
        {
            return false;
        }

        // Outlines are regenerated from the shapes on each call; the four shape queues themselves
        // stay filled.
        m_kLineVertices.Clear();
        m_kLineVertexPos.Clear();
        m_kLineIndices.Clear();
        m_kLineVertexColors.Clear();

        // Clearing first drops the old indices, so a shorter vertex list assigned below cannot
        // leave indices pointing past its end.
        m_kCombinedMesh.Clear();

        Camera camera = CamMain;

        // Order matters: the first DrawLine must follow the quads, circles and sectors because
        // their outlines are only queued until then. Example: one filled quad takes vertices 0–3,
        // then a filled 3-segment circle takes 4–12, so index is 13 before the lines start.
        int index = 0;
        index = DrawQuad(camera, quawDeBugList, index);


        index = DrawCircle(camera, m_kDebugCircleshape, index);


        index = DrawAnnularSector(camera, kAnnularSectorDebugList, index);

        index = DrawLine(camera, m_kLineVertices, index);


        index = DrawLine(camera, m_kLineDebugshapes, index);


        m_kCombinedMesh.SetVertices(m_kLineVertexPos);
        m_kCombinedMesh.SetColors(m_kLineVertexColors);
        m_kCombinedMesh.SetIndices(m_kLineIndices, MeshTopology.Triangles, 0, true);
        // Identity matrix because every vertex is already in world space.
        cmd.DrawMesh(m_kCombinedMesh, Matrix4x4.identity, m_kDebugMaterial);
        return true;
    }

    /// <summary>
    /// 这个是添加线段的方法
    /// </summary>
    private void DrawLineSegment(Vector3 start, Vector3 end, Color color, float lineWidth = 1)
    {
        // 添加到缓存
        m_kLineVertices.Add(new LineShape { Start = start, End = end, Color = color, lineWidth = lineWidth });
    }

    /// <summary>
    /// 这个方法是绘制实际的线段
    /// </summary>
    private int DrawLine(Camera camera, List<LineShape> lineDebugshape, int offset)
    {
        // Each segment becomes four new vertices and two triangles, widened sideways to the view
        // so the strip faces the camera; the returned offset is the next free vertex index.
        foreach (var shape in lineDebugshape)
        {
            Vector3 dir = shape.End - shape.Start;
            // The side vector is perpendicular to both the segment and the camera's forward axis;
            // a zero-length segment, or one pointing straight along the view, yields a zero vector
            // and a strip of no width.
            Vector3 perpendicular = Vector3.Cross(dir.normalized, camera.transform.forward);
            // Width is in world units, split evenly: lineWidth 1 puts each edge 0.5 from the
            // centre line.
            Vector3 halfWidth = perpendicular.normalized * (shape.lineWidth * 0.5f);
            Vector3 v0 = shape.Start + halfWidth;
            Vector3 v1 = shape.Start - halfWidth;
            Vector3 v2 = shape.End - halfWidth;
            Vector3 v3 = shape.End + halfWidth;

            m_kLineVertexPos.Add(v0);
            m_kLineVertexPos.Add(v1);
            m_kLineVertexPos.Add(v2);
            m_kLineVertexPos.Add(v3);

            for (int i = 0; i < 4; i++)
            {
                m_kLineVertexColors.Add(shape.Color);
            }

            // Triangles (0,3,2) and (0,2,1) are the two halves of the strip.
            m_kLineIndices.Add(offset);
            m_kLineIndices.Add(offset + 3);
            m_kLineIndices.Add(offset + 2);
            m_kLineIndices.Add(offset);
            m_kLineIndices.Add(offset + 2);
            m_kLineIndices.Add(offset + 1);

            offset += 4;
        }

        return offset;
    }

    /// <summary>
    /// Filled quads add four vertices and two triangles; outline quads add none here and instead
    /// queue four edges, which DrawLine turns into vertices later in the same draw.
    /// </summary>
    private int DrawQuad(Camera camera, List<QuadShape> quawDebugshape, int offset)
    {
        foreach (var quadshape in quawDebugshape)
        {
            var shape = quadshape;
            // 创建四边形
            Vector3 normal = shape.Normal;
            // Corners lie in the rotation's local X and Z axes, with local Z being the normal; for
            // the default forward normal the rotation is identity and the quad lies in the world
            // XZ plane, Size.x along X and Size.y along Z.
            Quaternion rotation = Quaternion.LookRotation(normal.normalized, Vector3.up);

            // 计算半宽高
            Vector3 halfSize = new Vector3(shape.Size.x * 0.5f, 0, shape.Size.y * 0.5f);

            // 构建四个顶点
            Vector3 v0 = shape.Position + rotation * new Vector3(-halfSize.x, 0, -halfSize.z);
            Vector3 v1 = shape.Position + rotation * new Vector3(-halfSize.x, 0, halfSize.z);
            Vector3 v2 = shape.Position + rotation * new Vector3(halfSize.x, 0, halfSize.z);
            Vector3 v3 = shape.Position + rotation * new Vector3(halfSize.x, 0, -halfSize.z);

            if (shape.IsFilled)
            {
                // 实体四边形
                m_kLineVertexPos.Add(v0);
                m_kLineVertexPos.Add(v1);
                m_kLineVertexPos.Add(v2);
                m_kLineVertexPos.Add(v3);

                for (int i = 0; i < 4; i++)
                {
                    m_kLineVertexColors.Add(quadshape.Color);
                }

                m_kLineIndices.Add(offset);
                m_kLineIndices.Add(offset + 1);
                m_kLineIndices.Add(offset + 2);
                m_kLineIndices.Add(offset);
                m_kLineIndices.Add(offset + 2);
                m_kLineIndices.Add(offset + 3);

                offset += 4;
            }
            else
            {
                // 线框四边形
                DrawLineSegment(v0, v1, quadshape.Color, quadshape.LineWidth);
                DrawLineSegment(v1, v2, quadshape.Color, quadshape.LineWidth);
                DrawLineSegment(v2, v3, quadshape.Color, quadshape.LineWidth);
                DrawLineSegment(v3, v0, quadshape.Color, quadshape.LineWidth);
            }
        }

        return offset;
    }

    /// <summary>
    /// Each slice adds its own triangle from the centre, with three unshared vertices; outline mode
    /// queues only the chord v1–v2 per slice. Example: Segments 8 gives 45° steps and, when filled,
    /// 24 vertices.
    /// </summary>
    private int DrawCircle(Camera camera, List<CircleShape> debugcircle, int offset)
    {
        foreach (var circleShape in debugcircle)
        {
            // 创建圆的旋转矩阵，圆形平面的垂直轴
            Quaternion rotation = Quaternion.LookRotation(circleShape.Normal.normalized, Vector3.up);
            float angleStep = 360f / circleShape.Segments;
            for (int i = 0; i < circleShape.Segments; i++)
            {
                float angle1 = Mathf.Deg2Rad * (angleStep * i);
                float angle2 = Mathf.Deg2Rad * (angleStep * (i + 1));

                Vector3 center = circleShape.Position;
                Vector3 v0 = center;
                // (sin, 0, cos) starts at local +Z for angle 0 and turns towards +X; the rotation
                // and radius then place it around the centre.
                Vector3 v1 = center + rotation * (new Vector3(Mathf.Sin(angle1), 0, Mathf.Cos(angle1)) * circleShape.Radius);
                Vector3 v2 = center + rotation * (new Vector3(Mathf.Sin(angle2), 0, Mathf.Cos(angle2)) * circleShape.Radius);
                if (circleShape.IsFilled)
                {
                    // 实体圆扇形
                    m_kLineVertexPos.Add(v0);
                    m_kLineVertexPos.Add(v1);
                    m_kLineVertexPos.Add(v2);

                    m_kLineVertexColors.Add(circleShape.Color);
                    m_kLineVertexColors.Add(circleShape.Color);
                    m_kLineVertexColors.Add(circleShape.Color);

                    m_kLineIndices.Add(offset);
                    m_kLineIndices.Add(offset + 1);
                    m_kLineIndices.Add(offset + 2);
                    offset += 3;
                }
                else
                {
                    // 线框圆
                    DrawLineSegment(v1, v2, circleShape.Color, circleShape.LineWidth);
                }
            }
        }

        return offset;
    }

    /// <summary>
    /// Works like DrawCircle but sweeps StartAngle to EndAngle in degrees from local +Z. Example: 0
    /// to 90 with Segments 3 gives slices 0–30, 30–60 and 60–90.
    /// </summary>
    private int DrawAnnularSector(Camera camera, List<AnnularSectorShape> debugannular, int offset)
    {
        foreach (var annular in debugannular)
        {
            Quaternion rotation = Quaternion.LookRotation(annular.Normal.normalized, Vector3.up);
            // DrawAnnularSectorShape stores at least 3 segments, so the step is finite; an
            // EndAngle below StartAngle gives a negative step that sweeps the other way.
            float angleStep = (annular.EndAngle - annular.StartAngle) / annular.Segments;
            for (int i = 0; i < annular.Segments; i++)
            {
                float angle1 = annular.StartAngle + i * angleStep;
                float angle2 = annular.StartAngle + (i + 1) * angleStep;

                // Quaternion.Euler takes degrees, so no Deg2Rad conversion is needed here.
                Vector3 p1 = rotation * Quaternion.Euler(0, angle1, 0) * Vector3.forward;
                Vector3 p2 = rotation * Quaternion.Euler(0, angle2, 0) * Vector3.forward;

                Vector3 center = annular.Position;
                Vector3 v0 = center;
                Vector3 v1 = center + p1 * annular.Radius;
                Vector3 v2 = center + p2 * annular.Radius;
                if (annular.IsFilled)
                {
                    // 实体
                    m_kLineVertexPos.Add(v0);
                    m_kLineVertexPos.Add(v1);
                    m_kLineVertexPos.Add(v2);

                    m_kLineVertexColors.Add(annular.Color);
                    m_kLineVertexColors.Add(annular.Color);
                    m_kLineVertexColors.Add(annular.Color);

                    m_kLineIndices.Add(offset);
                    m_kLineIndices.Add(offset + 1);
                    m_kLineIndices.Add(offset + 2);
                    offset += 3;
                }
                else
                {
                    // 线框圆扇
                    bool isFirst = (i == 0);
                    bool isLast = (i == annular.Segments - 1);
                    // The outline closes the wedge: the first slice adds the radius to the start
                    // edge, the last adds the radius to the end edge, and every slice adds its
                    // chord; with at least 3 segments these are different slices.
                    if (isFirst)
                    {
                        DrawLineSegment(v0, v1, annular.Color, annular.LineWidth);
                        DrawLineSegment(v1, v2, annular.Color, annular.LineWidth);
                    }
                    else if (isLast)
                    {
                        DrawLineSegment(v0, v2, annular.Color, annular.LineWidth);
                        DrawLineSegment(v1, v2, annular.Color, annular.LineWidth);
                    }
                    else
                    {
                        DrawLineSegment(v1, v2, annular.Color, annular.LineWidth);
                    }
                }
            }
        }

        return offset;
    }

    /// <summary>
    /// Its strip is built after all generated outlines, so its triangles come last in the mesh.
    /// </summary>
    public static void DrawDebugLine(Vector3 s, Vector3 e, Color c, float lineWidth = 1.0f)
    {
        if (!m_kInited())
        {
            return;
        }

        Singleton.m_kLineDebugshapes.Add(new LineShape
        {
            Start = s,
            End = e,
            Color = c,
            lineWidth = lineWidth,
        });
    }

    public static void AddDebugQuad(Vector3 position, Vector2 size, Color color, Vector3 normal = default, float lineWidth = 1.0f, bool b_bIsFilled = false)
    {
        if (!m_kInited())
        {
            return;
        }

        // A zero normal falls back to forward, so the draw methods never pass LookRotation a zero
        // vector.
        Vector3 kNormal = normal.sqrMagnitude > 0 ? normal : Vector3.forward;
        Singleton.quawDeBugList.Add(new QuadShape
        {
            Position = position,
            Size = size,
            Normal = kNormal,
            LineWidth = lineWidth,
            Color = color,
            IsFilled = b_bIsFilled
        });
    }

    public static void DrawCircleDebugShape(Vector3 center, float radius, int segments, Color color, Vector3 normal = default, bool b_bIsFilled = false, float lineWidth = 1.0f)
    {
        if (!m_kInited())
        {
            return;
        }

        Vector3 kNormal = normal.sqrMagnitude > 0 ? normal : Vector3.forward;
        // At least three slices, which also keeps the angle step in DrawCircle finite.
        segments = Mathf.Max(3, segments);
        Singleton.m_kDebugCircleshape.Add(new CircleShape
        {
            Position = center,
            Radius = radius,
            Normal = kNormal,
            Color = color,
            Segments = segments,
            LineWidth = lineWidth,
            IsFilled = b_bIsFilled
        });
    }

    public static void DrawAnnularSectorShape(Vector3 center, float radius,
        float startAngle, float endAngle, int segments, Color color, Vector3 normal = default, bool b_bIsFilled = false, float LineWidth = 1.0f)
    {
        if (!m_kInited())
        {
            return;
        }

        Vector3 kNormal = normal.sqrMagnitude > 0 ? normal : Vector3.forward;
        segments = Mathf.Max(3, segments);
        Singleton.kAnnularSectorDebugList.Add(new AnnularSectorShape
        {
            Position = center,
            Radius = radius,
            Normal = kNormal,
            Color = color,
            StartAngle = startAngle,
            EndAngle = endAngle,
            Segments = segments,
            LineWidth = LineWidth,
            IsFilled = b_bIsFilled,
        });
    }

    /// <summary>
    /// Each Flash method empties one persistent queue; without a call, queued shapes are redrawn on
    /// every draw.
    /// </summary>
    public static void FlashDebugLine()
    {
        Singleton.m_kLineDebugshapes.Clear();
    }

    public static void FlashDebugQuad()
    {
        Singleton.quawDeBugList.Clear();
    }

    public static void FlashDebugCircle()
    {
        Singleton.m_kDebugCircleshape.Clear();
    }

    public static void FlashDebugAnnularSector()
    {
        Singleton.kAnnularSectorDebugList.Clear();
    }

    /// <summary>
    /// Empties all four shape queues, so the next draw produces an empty mesh.
    /// </summary>
    public static void FlashDebuginfo()
    {
        FlashDebugLine();
        FlashDebugQuad();
        FlashDebugCircle();
        FlashDebugAnnularSector();
    }

    private struct QuadShape
    {
        public Vector3 Position;
        public Vector2 Size;
        public Vector3 Normal;
        public float LineWidth;
        public Color Color;
        public bool IsFilled;
    }

    private struct AnnularSectorShape
    {
        public Vector3 Position;
        public float Radius;
        public Vector3 Normal;
        public float StartAngle;
        public float EndAngle;
        public Color Color;
        public int Segments;
        public float LineWidth;
        public bool IsFilled;
    }

    private struct LineShape
    {
        public Vector3 Start;
        public Vector3 End;
        public Color Color;
        public float lineWidth;
    }

    private struct CircleShape
    {
        public Vector3 Position;
        public float Radius;
        public Vector3 Normal;
        public Color Color;
        public int Segments;
        public float LineWidth;
        public bool IsFilled;
    }
}
