/*
 * Reports left-button presses and releases to the UWA recorder, together with the object under the
 * cursor. For each event it raycasts through the current EventSystem first, takes the first UI hit
 * and logs every hit's name; only if no UI was hit does it cast a physics ray from the main
 * camera. The press block runs before the release block, so a press and a release in the same
 * frame reach the recorder in that order. hitObject stays null when nothing is hit, or when
 * neither an EventSystem nor a main camera exists.
 */
using UnityEngine;
using UWA.UWARecorder;
using UWA.UWARecorder.Utils;
using UEventSystems = UnityEngine.EventSystems;

public class MouseInputListener : MonoBehaviour
{
    void Update()
    {
        #region 监听鼠标按下

        if (Input.GetMouseButtonDown(0))
        {
            // Input.mousePosition is a Vector3; the conversion to Vector2 drops its z.
            Vector2 touchPos = Input.mousePosition;

            GameObject hitObject = null;

            // 1. 先检测UI（使用更简单的方法）
            UEventSystems.EventSystem eventSystem = UEventSystems.EventSystem.current;
            if (eventSystem != null)
            {
                UEventSystems.PointerEventData pointerData = new UEventSystems.PointerEventData(eventSystem)
                {
                    position = Input.mousePosition
                };

                var results = new System.Collections.Generic.List<UEventSystems.RaycastResult>();

                // !!!必须记录日志
                UnityEngine.EventSystems.EventSystem.current.RaycastAll(pointerData, results);
                GameObject ui = null;
                // The loop keeps going after the first hit so that every result is logged, but
                // only the first one, which RaycastAll has sorted to the front, is kept.
                foreach (var r in results)
                {
                    var go = r.gameObject;
                    LogUtil.LogVerbose("Hit: " + go.name);

                    if (ui == null)
                    {
                        ui = go;
                    }
                }

                hitObject = ui;
            }

            // 2. 再检测3D物体（Camera.main）
            if (hitObject == null && Camera.main != null)
            {
                RaycastHit hit;
                // Only objects with colliders can be hit here; the object reported is the one that
                // owns the hit transform.
                if (Physics.Raycast(Camera.main.ScreenPointToRay(touchPos), out hit))
                {
                    var go = hit.transform.gameObject;
                    hitObject = go;
                    LogUtil.LogVerbose("Camera.main.ScreenPointToRay Hit: " + go.name);
                }
            }

            // Called on every press, even when hitObject is null.
            Recorder.Instance.OnMouseDown(touchPos, hitObject);
        }

        #endregion

        #region 监听鼠标抬起

        // Mirrors the press block step for step and ends in OnMouseUp instead of OnMouseDown.
        if (Input.GetMouseButtonUp(0))
        {
            Vector2 touchPos = Input.mousePosition;

            GameObject hitObject = null;

            // 1. 先检测UI
            UEventSystems.EventSystem eventSystem = UEventSystems.EventSystem.current;
            if (eventSystem != null)
            {
                UEventSystems.PointerEventData pointerData = new UEventSystems.PointerEventData(eventSystem)
                {
                    position = Input.mousePosition
                };

                var results = new System.Collections.Generic.List<UEventSystems.RaycastResult>();

                // !!!必须记录日志
                UnityEngine.EventSystems.EventSystem.current.RaycastAll(pointerData, results);
                GameObject ui = null;
                foreach (var r in results)
                {
                    var go = r.gameObject;
                    LogUtil.LogVerbose("Hit: " + go.name);

                    if (ui == null)
                    {
                        ui = go;
                    }
                }

                hitObject = ui;
            }

            // 2. 再检测3D物体
            if (hitObject == null && Camera.main != null)
            {
                RaycastHit hit;
                if (Physics.Raycast(Camera.main.ScreenPointToRay(touchPos), out hit))
                {
                    var go = hit.transform.gameObject;
                    hitObject = go;
                    LogUtil.LogVerbose("Camera.main.ScreenPointToRay Hit: " + go.name);
                }
            }

            Recorder.Instance.OnMouseUp(touchPos, hitObject);
        }

        #endregion
    }
}
