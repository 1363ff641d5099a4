/*
 * Drives TouchInputHelper with two simulated fingers to exercise a CP_UIPinch without a touch
 * screen. Each frame it picks up Inspector edits to the positions, advances them by their
 * velocities and optionally moves them apart or together along their connecting line, then sends
 * both to the helper. OnGUI draws the fingers, their coordinates, whether each lies in the pinch
 * target's range, and a dotted line with the distance; scene gizmos show the same points. Stopping
 * or disabling clears the simulated touches.
 */
using UnityEngine;

public class UI_PinchInputSimulator : MonoBehaviour
{
    [Header("模拟设置")]
    [Tooltip("目标UI_ImagePinchZoom组件（如果为空则自动查找）")]
    public CP_UIPinch TargetPinch;

    [Tooltip("是否启用模拟")]
    public bool enableSimulation = false;

    [Header("触摸点1设置")]
    [Tooltip("触摸点1位置（屏幕像素坐标）")]
    public Vector2 touch1Position = new Vector2(400, 500);

    [Tooltip("触摸点1移动速度（像素/秒）")]
    public Vector2 touch1Velocity = new Vector2(0, 0);

    [Header("触摸点2设置")]
    [Tooltip("触摸点2位置（屏幕像素坐标）")]
    public Vector2 touch2Position = new Vector2(600, 500);

    [Tooltip("触摸点2移动速度（像素/秒）")]
    public Vector2 touch2Velocity = new Vector2(0, 0);

    [Header("缩放模拟")]
    [Tooltip("是否启用缩放模拟（根据连线方向向内/向外移动）")]
    public bool enableScaleSimulation = false;

    [Tooltip("缩放速度（像素/秒，沿连线方向）")]
    public float scaleSpeed = 50f;

    [Tooltip("缩放方向：true为向外（放大），false为向内（缩小）")]
    public bool scaleDirection = true;

    [Header("图形显示")]
    [Tooltip("是否显示触摸点图形")]
    public bool showGraphics = true;

    [Tooltip("触摸点绘制大小（像素）")]
    public float pointSize = 40f;

    [Tooltip("触摸点1颜色")]
    public Color touch1Color = Color.red;

    [Tooltip("触摸点2颜色")]
    public Color touch2Color = Color.blue;

    [Tooltip("连接线颜色")]
    public Color lineColor = Color.yellow;

    [Tooltip("是否显示坐标信息")]
    public bool showCoordinates = true;

    [Tooltip("是否显示距离信息")]
    public bool showDistance = true;

    /// <summary>
    /// Working positions that are moved each frame. The last* fields detect when the Inspector
    /// fields were edited.
    /// </summary>
    Vector2 currentTouch1Pos;
    Vector2 currentTouch2Pos;
    Vector2 lastTouch1Position;
    Vector2 lastTouch2Position;
    float initialDistance;
    bool isPinching = false;
    float lastUpdateTime;

    void Awake()
    {
        if (TargetPinch == null)
            TargetPinch = GetComponent<CP_UIPinch>();

        if (TargetPinch == null)
        {
            Debug.LogWarning(
                "[UI_PinchInputSimulator] 未找到UI_ImagePinchZoom组件，请手动指定或添加到同一GameObject上");
        }
    }

    void Start()
    {
        currentTouch1Pos = touch1Position;
        currentTouch2Pos = touch2Position;
        // 初始化上一帧位置为当前位置，确保Update能正确检测变化
        lastTouch1Position = touch1Position;
        lastTouch2Position = touch2Position;
        initialDistance = Vector2.Distance(currentTouch1Pos, currentTouch2Pos);
        lastUpdateTime = Time.time;
    }

    void Update()
    {
        // A mismatch means someone edited the field in the Inspector, so the working position
        // jumps to it. This sync runs even while simulation is off.
        if (touch1Position != lastTouch1Position)
        {
            currentTouch1Pos = touch1Position;
            lastTouch1Position = touch1Position;
        }

        if (touch2Position != lastTouch2Position)
        {
            currentTouch2Pos = touch2Position;
            lastTouch2Position = touch2Position;
        }

        // With simulation off or no target, nothing moves and no touches are sent.
        if (!enableSimulation || TargetPinch == null)
            return;

        float deltaTime = Time.time - lastUpdateTime;
        lastUpdateTime = Time.time;

        if (touch1Velocity != Vector2.zero)
        {
            // Pixels per second times elapsed time: velocity (100,0) over 0.02 s moves the point 2
            // px right.
            currentTouch1Pos += touch1Velocity * deltaTime;
            touch1Position = currentTouch1Pos;
            lastTouch1Position = currentTouch1Pos; // 同步更新上一帧位置
        }

        if (touch2Velocity != Vector2.zero)
        {
            currentTouch2Pos += touch2Velocity * deltaTime;
            touch2Position = currentTouch2Pos;
            lastTouch2Position = currentTouch2Pos; // 同步更新上一帧位置
        }

        if (enableScaleSimulation)
        {
            // Scaling moves both points, so the Inspector fields and last* values are reset to
            // match them.
            SimulateScale(deltaTime);
            // 缩放模拟后也需要同步上一帧位置，避免被同步误覆盖
            touch1Position = currentTouch1Pos;
            touch2Position = currentTouch2Pos;
            lastTouch1Position = currentTouch1Pos;
            lastTouch2Position = currentTouch2Pos;
        }

        // Sent every simulated frame, so the helper's touches are recreated each frame.
        TouchInputHelper.SetSimulatedTouches(currentTouch1Pos, currentTouch2Pos);
    }

    /// <summary>
    /// Moves both points by half of scaleSpeed × deltaTime along their connecting line. At
    /// (400,500) and (600,500) with speed 50 and 0.1 s, each moves 2.5 px outward, to 397.5 and
    /// 602.5. Coinciding points give a zero direction and do not move.
    /// </summary>
    void SimulateScale(float deltaTime)
    {
        Vector2 direction = (currentTouch2Pos - currentTouch1Pos).normalized;

        float scaleDelta = scaleSpeed * deltaTime;
        Vector2 scaleVector = direction * scaleDelta * (scaleDirection ? 1 : -1);

        currentTouch1Pos -= scaleVector * 0.5f;
        currentTouch2Pos += scaleVector * 0.5f;
    }

    public void StartSimulation()
    {
        enableSimulation = true;
        isPinching = false;
        // The gap is measured at the current working positions.
        initialDistance = Vector2.Distance(currentTouch1Pos, currentTouch2Pos);
    }

    public void StopSimulation()
    {
        enableSimulation = false;
        isPinching = false;
        // Cleared so TouchCount falls back to real touches or 0.
        TouchInputHelper.ClearSimulatedTouches();
    }

    void OnDisable()
    {
        // Cleared only while enabled; StopSimulation has already cleared the touches otherwise.
        if (enableSimulation)
        {
            TouchInputHelper.ClearSimulatedTouches();
        }
    }

    void OnDrawGizmos()
    {
        if (!enableSimulation || TargetPinch == null)
            return;

        Camera cam = Camera.main;
        if (cam == null)
            return;

        // Each point is placed one unit past the camera's near clip plane.
        Vector3 worldPos1 =
            cam.ScreenToWorldPoint(new Vector3(currentTouch1Pos.x, currentTouch1Pos.y, cam.nearClipPlane + 1f));
        Vector3 worldPos2 =
            cam.ScreenToWorldPoint(new Vector3(currentTouch2Pos.x, currentTouch2Pos.y, cam.nearClipPlane + 1f));

        Gizmos.color = Color.red;
        Gizmos.DrawSphere(worldPos1, 0.1f);

        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(worldPos2, 0.1f);

        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(worldPos1, worldPos2);
    }

    void OnGUI()
    {
        if (!showGraphics || !enableSimulation)
            return;

        DrawTouchPoint(currentTouch1Pos, touch1Color, "触摸点1", 1);

        DrawTouchPoint(currentTouch2Pos, touch2Color, "触摸点2", 2);

        DrawConnectionLine(currentTouch1Pos, currentTouch2Pos);
    }

    void DrawTouchPoint(Vector2 screenPos, Color color, string label, int fingerId)
    {
        // Screen y grows upward but GUI y grows downward: at height 1080, y 500 becomes 580.
        float guiY = Screen.height - screenPos.y;

        float halfSize = pointSize * 0.5f;
        Rect pointRect = new Rect(
            screenPos.x - halfSize,
            guiY - halfSize,
            pointSize,
            pointSize
        );

        Color oldColor = GUI.color;

        // Translucent outer square, then an opaque inner square half its size. GUI.color is
        // restored afterwards.
        GUI.color = new Color(color.r, color.g, color.b, 0.3f);
        GUI.DrawTexture(pointRect, Texture2D.whiteTexture);

        float innerSize = pointSize * 0.5f;
        float innerOffset = innerSize * 0.5f;
        Rect innerRect = new Rect(
            screenPos.x - innerOffset,
            guiY - innerOffset,
            innerSize,
            innerSize
        );
        GUI.color = color;
        GUI.DrawTexture(innerRect, Texture2D.whiteTexture);

        GUI.color = oldColor;

        GUIStyle labelStyle = new GUIStyle(GUI.skin.label);
        labelStyle.normal.textColor = color;
        labelStyle.fontSize = 14;
        labelStyle.fontStyle = FontStyle.Bold;
        labelStyle.alignment = TextAnchor.MiddleCenter;

        // Name 25 px above the square, coordinates 5 px below it, range status 25 px below it.
        Rect labelRect = new Rect(
            screenPos.x - 60,
            guiY - halfSize - 25,
            120,
            20
        );
        GUI.Label(labelRect, label, labelStyle);

        if (showCoordinates)
        {
            string coordText = $"({screenPos.x:F0}, {screenPos.y:F0})";
            Rect coordRect = new Rect(
                screenPos.x - 60,
                guiY + halfSize + 5,
                120,
                20
            );
            GUI.Label(coordRect, coordText, labelStyle);
        }

        if (TargetPinch != null)
        {
            // Shows whether the pinch target accepts a touch at this screen point.
            bool isInRange = TargetPinch.TouchOnMapCenter(screenPos);

            string statusText = isInRange ? "✓ 在范围内" : "✗ 不在范围内";
            Color statusColor = isInRange ? Color.green : Color.gray;

            GUIStyle statusStyle = new GUIStyle(GUI.skin.label);
            statusStyle.normal.textColor = statusColor;
            statusStyle.fontSize = 11;
            statusStyle.fontStyle = FontStyle.Bold;
            statusStyle.alignment = TextAnchor.MiddleCenter;

            Rect statusRect = new Rect(
                screenPos.x - 60,
                guiY + halfSize + 25,
                120,
                18
            );
            GUI.Label(statusRect, statusText, statusStyle);
        }
    }

    void DrawConnectionLine(Vector2 screenPos1, Vector2 screenPos2)
    {
        float distance = Vector2.Distance(screenPos1, screenPos2);

        Vector2 midPoint = (screenPos1 + screenPos2) * 0.5f;
        float midGuiY = Screen.height - midPoint.y;

        // At least 20 segments, otherwise one per 3 px: a 200 px gap gives 66 segments, drawn as
        // 67 dots of 4 px.
        int segments = Mathf.Max(20, (int)(distance / 3f));
        Color oldColor = GUI.color;
        GUI.color = new Color(lineColor.r, lineColor.g, lineColor.b, 0.6f);

        for (int i = 0; i <= segments; i++)
        {
            float t = (float)i / segments;
            Vector2 lerpPos = Vector2.Lerp(screenPos1, screenPos2, t);
            float lerpGuiY = Screen.height - lerpPos.y;

            Rect segmentRect = new Rect(
                lerpPos.x - 2,
                lerpGuiY - 2,
                4,
                4
            );
            GUI.DrawTexture(segmentRect, Texture2D.whiteTexture);
        }

        GUI.color = oldColor;

        if (showDistance)
        {
            GUIStyle distanceStyle = new GUIStyle(GUI.skin.label);
            distanceStyle.normal.textColor = lineColor;
            distanceStyle.fontSize = 12;
            distanceStyle.fontStyle = FontStyle.Bold;
            distanceStyle.alignment = TextAnchor.MiddleCenter;
            distanceStyle.normal.background = Texture2D.blackTexture;

            // Drawn on a black background, centred at the midpoint of the line.
            string distText = $"距离: {distance:F1}px";
            Rect distRect = new Rect(
                midPoint.x - 70,
                midGuiY - 12,
                140,
                24
            );

            GUI.Label(distRect, distText, distanceStyle);
        }
    }
}
