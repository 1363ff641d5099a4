/*
 * Static UI helpers with no state of their own. They cover UI hit testing under the mouse,
 * conversions between screen, UI-camera and RectTransform spaces, colorfulness flags and levels on
 * text and image components in a hierarchy, resetting the URP camera stack, testing whether an
 * item sits fully inside a ScrollRect viewport, and adding or removing right-click listeners on
 * TMP text links. Two helpers depend on each other or on outside state. SetColorfulness only
 * changes components flagged earlier by SetColorfulnessEnabled. ScreenToUIWorldPoint needs
 * LC_WorldManager's UI camera to be assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HappyEngine.Base;
using Cinemachine;
using Google.Protobuf;
using Google.Protobuf.Collections;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.Events;
using UnityEngine.Rendering.Universal;

/// <summary>
/// UI工具类
/// </summary>
public class UI_Utils
{
        /// <summary>
        /// 强制内存回收（工具函数，仅在前方测试使用）
        /// </summary>
        public static void ForceGarbageCollect()
        {
            // WaitForPendingFinalizers runs queued finalizers after the collection. Objects they
            // release are only reclaimed by a later collection, since no second Collect follows.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// 判断鼠标当前是否悬停在UI元素上，排除场景模型干扰
        /// </summary>
        /// <returns>是否在UI上</returns>
        public static bool IsPointerOverUI()
        {
            // Uses the current mouse position and asks every raycaster registered with the current
            // EventSystem.
            PointerEventData eventData = new PointerEventData(EventSystem.current)
            {
                position = new Vector2(Input.mousePosition.x, Input.mousePosition.y)
            };
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, results);
            // Any single result gives true. A new list is allocated on each call.
            return results.Count > 0;
        }

        public static Vector3 ScreenToUIWorldPoint(Vector2 screenPos)
        {
            // z = 1 places the result one unit in front of the UI camera along its view direction.
            Vector3 position = new Vector3(screenPos.x, screenPos.y, 1f);
            return LC_WorldManager.Instance.m_kUICamera.ScreenToWorldPoint(position);
        }

        /// <summary>
        /// 设置所有子UI的开启关闭彩色效果
        /// </summary>
        /// <param name="go">根物体</param>
        /// <param name="isOpen">是否开启彩色效果</param>
        public static void SetColorfulnessEnabled(GameObject go, bool isOpen)
        {
            if (go == null)
            {
                return;
            }

            // Includes inactive children, so hidden elements are flagged too and keep the setting
            // once shown.
            var textMeshProUGUIs = go.GetComponentsInChildren<TextMeshProUGUI>(true);
            foreach (var text in textMeshProUGUIs)
            {
                // The implicit bool test skips components that have been destroyed.
                if (text)
                {
                    text.m_IsOpenColorFulness = isOpen;
                }
            }

            var images = go.GetComponentsInChildren<Image>(true);
            foreach (var image in images)
            {
                if (image)
                {
                    image.m_IsOpenColorFulness = isOpen;
                }
            }

            var rawImages = go.GetComponentsInChildren<RawImage>(true);
            foreach (var image in rawImages)
            {
                if (image)
                {
                    image.m_IsOpenColorFulness = isOpen;
                }
            }
        }

        /// <summary>
        /// 设置所有已开启彩色效果的子UI的彩色程度
        /// </summary>
        /// <param name="go">根物体</param>
        /// <param name="colorful">彩色程度</param>
        public static void SetColorfulness(GameObject go, float colorful)
        {
            if (go == null)
            {
                return;
            }

            // Only components whose flag is set are changed, so SetColorfulnessEnabled must run
            // first or this call has no effect.
            var textMeshProUGUIs = go.GetComponentsInChildren<TextMeshProUGUI>(true);
            foreach (var text in textMeshProUGUIs)
            {
                if (text && text.m_IsOpenColorFulness)
                {
                    text.SetColorFulness(colorful);
                }
            }

            var images = go.GetComponentsInChildren<Image>(true);
            foreach (var image in images)
            {
                if (image && image.m_IsOpenColorFulness)
                {
                    image.SetColorFulness(colorful);
                }
            }

            var rawImages = go.GetComponentsInChildren<RawImage>(true);
            foreach (var image in rawImages)
            {
                if (image && image.m_IsOpenColorFulness)
                {
                    image.SetColorFulness(colorful);
                }
            }
        }

        /// <summary>
        /// 开关Toon管线附近的深度光照（主要用于UI界面显示时，降低主场景光照影响）
        /// </summary>
        /// <param name="isEnabled">是否开启</param>
        public static void SetDepthNearByToonPipeline(bool isEnabled)
        {
            if (isEnabled)
            {
                // Both branches simply forward to the light-depth manager singleton.
                RD_LightDepthManager.Instance.TurnOnDepthNearByToonPipeline();
            }
            else
            {
                RD_LightDepthManager.Instance.TurnOffDepthNearByToonPipeline();
            }
        }

        /// <summary>
        /// 屏幕坐标转换到指定的UI上的坐标
        /// </summary>
        /// <param name="rect">UI坐标系</param>
        /// <param name="screenPos">屏幕坐标</param>
        /// <param name="cam">那个摄像机的屏幕坐标</param>
        /// <param name="o_localPos">输出UI坐标</param>
        /// <returns>是否转换成功</returns>
        public static bool ScreenPointToLocalPoint(RectTransform rect, Vector3 screenPos, Camera cam, out Vector2 o_localPos)
        {
            // The z of screenPos is dropped when it converts to Vector2. For a Screen Space -
            // Overlay canvas, cam is passed as null. Returns false when the point cannot be
            // projected onto the rectangle's plane.
            return RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, screenPos, cam, out o_localPos);
        }

        /// <summary>
        /// 将主场景摄像机与UI摄像机都设为Base，并清空主场景摄像机的相机堆栈
        /// </summary>
        /// <param name="main">主场景摄像机</param>
        /// <param name="uiCamera">UI摄像机</param>
        public static void ResetCameraStack(Transform main, Camera uiCamera)
        {
            // Does nothing if either argument is missing.
            if (main == null || uiCamera == null)
            {
                return;
            }

            UniversalAdditionalCameraData universalAdditionalCameraData =
                main.GetComponent<UniversalAdditionalCameraData>();
            UniversalAdditionalCameraData uiCamUInAdditional =
                uiCamera.GetComponent<UniversalAdditionalCameraData>();
            // Does nothing unless both cameras have URP additional data. In that case both become
            // Base, and the main camera's overlay stack is emptied.
            if (universalAdditionalCameraData != null && uiCamUInAdditional != null)
            {
                universalAdditionalCameraData.renderType = CameraRenderType.Base;
                uiCamUInAdditional.renderType = CameraRenderType.Base;
                universalAdditionalCameraData.cameraStack.Clear();
            }
        }

        // 以屏幕坐标的方式获取鼠标坐标
        public static Vector2 GetMousePosition()
        {
            // The implicit conversion to Vector2 drops the z component of the mouse position.
            return Input.mousePosition;
        }

        /// <summary>
        /// 获取变换树中一个变换与另一个变换的相对边界。
        /// </summary>
        /// <param name="transform">RectTransform最终会转换到的变换。</param>
        /// <param name="rect">RectTransform，其边界相对于参考变换计算。</param>
        /// <returns>相对边界。</returns>
        public static Bounds CalculateRelativeBounds(Transform transform, Transform rect)
        {
            // The bounds are expressed in the local space of the first argument.
            return RectTransformUtility.CalculateRelativeRectTransformBounds(transform, rect);
        }

        /// <summary>
        /// 判断一个RectTransform是否完全显示在ScrollRect的视口内
        /// </summary>
        /// <param name="childRect">需要判断可见性的子物体的RectTransform</param>
        /// <param name="parentTransform">包含ScrollRect组件的父物体的Transform</param>
        /// <param name="tolerance">容差值，允许一定程度的边界溢出</param>
        /// <returns>完全可见时为true，否则为false</returns>
        public static bool IsFullyVisibleInScrollRect(RectTransform childRect, Transform parentTransform, float tolerance = 1.0f)
        {
            if (childRect == null || parentTransform == null) return false;

            var scrollRect = parentTransform.GetComponent<ScrollRect>();
            // A missing ScrollRect or viewport returns false, the same result as "not fully
            // visible".
            if (scrollRect == null || scrollRect.viewport == null) return false;

            var viewportRect = scrollRect.viewport;

            // 1. 获取子对象四个角的世界坐标
            var childWorldCorners = new Vector3[4];
            // Corners come back as bottom-left, top-left, top-right and bottom-right in world
            // space.
            childRect.GetWorldCorners(childWorldCorners);

            // 2. 将子对象的四个世界角坐标转换到 viewport 的局部空间
            var childLocalCorners = new Vector3[4];
            for (int i = 0; i < 4; i++)
            {
                childLocalCorners[i] = viewportRect.transform.InverseTransformPoint(childWorldCorners[i]);
            }

            // 3. 计算子对象在 viewport 局部空间中的轴对齐包围盒
            float childMinX = Mathf.Min(childLocalCorners[0].x, childLocalCorners[1].x, childLocalCorners[2].x, childLocalCorners[3].x);
            float childMaxX = Mathf.Max(childLocalCorners[0].x, childLocalCorners[1].x, childLocalCorners[2].x, childLocalCorners[3].x);
            float childMinY = Mathf.Min(childLocalCorners[0].y, childLocalCorners[1].y, childLocalCorners[2].y, childLocalCorners[3].y);
            float childMaxY = Mathf.Max(childLocalCorners[0].y, childLocalCorners[1].y, childLocalCorners[2].y, childLocalCorners[3].y);

            // 4. 获取 viewport 在其局部空间中的矩形边界
            var viewportBounds = viewportRect.rect;
            float viewportMinX = viewportBounds.xMin;
            float viewportMaxX = viewportBounds.xMax;
            float viewportMinY = viewportBounds.yMin;
            float viewportMaxY = viewportBounds.yMax;

            // 5. 判断子对象是否完全在 viewport 局部空间内，并考虑容差值
            bool isHorizontalVisible = childMinX >= viewportMinX - tolerance && childMaxX <= viewportMaxX + tolerance;
            bool isVerticalVisible = childMinY >= viewportMinY - tolerance && childMaxY <= viewportMaxY + tolerance;

            return isHorizontalVisible && isVerticalVisible;
        }

        /// <summary>
        /// 添加TMP文本右键点击监听回调，多次调用会导致回调方法重复执行
        /// <para>回调参数：x,y坐标，UGC ID，TMP标签名</para>
        /// </summary>
        /// <param name="tmp">TMP文本组件</param>
        /// <param name="action">回调方法</param>
        public static void AddLinkRightClickListener(TMP_Text tmp, UnityEngine.Events.UnityAction<float, float, string, string> action)
        {
            // Null arguments are ignored silently, both here and in the remove helpers below.
            if (tmp != null && action != null)
                tmp.onLinkRightClick.AddListener(action);
        }

        /// <summary>
        /// 移除TMP文本右键点击监听回调
        /// </summary>
        /// <param name="tmp">TMP文本组件</param>
        /// <param name="action">回调方法</param>
        public static void RemoveLinkRightClickListener(TMP_Text tmp, UnityEngine.Events.UnityAction<float, float, string, string> action)
        {
            if (tmp != null && action != null)
                tmp.onLinkRightClick.RemoveListener(action);
        }

        /// <summary>
        /// 移除TMP文本所有右键点击监听回调
        /// </summary>
        /// <param name="tmp">TMP文本组件</param>
        public static void RemoveAllLinkRightClickListeners(TMP_Text tmp)
        {
            if (tmp != null)
                tmp.onLinkRightClick.RemoveAllListeners();
        }
}
