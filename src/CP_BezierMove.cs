/*
 * Moves this object along a quadratic Bezier curve from start through control to end over a set
 * duration in unscaled real time, turning it to face its direction of travel each frame. When the
 * time has passed it calls the completion callback.
 */
using UnityEngine;

public class CP_BezierMove : MonoBehaviour
{
    [SerializeField]
    private float time;

    private System.Action onMoveComplete;

    [SerializeField]
    private Vector3[] p = new Vector3[3];

    private float startTime;

    public void StartMove(float duration, Vector3 startPoint, Vector3 controlPoint, Vector3 endPoint, System.Action onComplete)
    {
        time = duration;
        // realtimeSinceStartup ignores Time.timeScale, so a paused game does not stop the move.
        startTime = Time.realtimeSinceStartup;
        p[0] = startPoint;
        p[1] = controlPoint;
        p[2] = endPoint;
        transform.position = startPoint;
        onMoveComplete = onComplete;
    }

    void Start()
    {
        startTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        // With time at 0 this yields infinity and completes at once. After finishing, the callback
        // fires once per move.
        float elapsedPercent = (Time.realtimeSinceStartup - startTime) / time;
        if (elapsedPercent > 1.0f)
        {
            System.Action callback = onMoveComplete;
            onMoveComplete = null;
            callback?.Invoke();
            return;
        }

        Vector3 now_p = UT_Math.CalculateBezierPoint(elapsedPercent, p[0], p[1], p[2]);
        // Faces from the previous position to the new point before moving onto it.
        transform.forward = (now_p - transform.position).normalized;
        transform.position = now_p;
    }
}
