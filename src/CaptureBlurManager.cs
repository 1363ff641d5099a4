/*
 * Captures the current frame into a screen-sized temporary render texture, blurs it through
 * DualKawaseBlurUtil and hands it to a callback. Init must supply the blur material first.
 * DrawCurrentFrame configures the shared CaptureScreenSettings and sets _reading. Update then
 * polls until the settings' enable flag is cleared, which it takes as the end of the capture, or
 * until 0.3 seconds pass. The caller frees the texture with ReleaseTarget.
 */
using System;
using System.Collections;
using HappyEngine.Base;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class CaptureBlurManager : SingletonMonoBehaviour<CaptureBlurManager>
{
    public enum DrawPrevFrameMethod
    {
        CameraColorTexture,
        CommandBuffer,
        ReadPixels,
    }

    public DrawPrevFrameMethod drawPrevFrameMethod = DrawPrevFrameMethod.ReadPixels;

    WaitForEndOfFrame _endOfFrame = new WaitForEndOfFrame();
    /// <summary>
    /// Seconds Update waits for the enable flag to clear before giving up.
    /// </summary>
    private static float _delayToTimeout = 0.3f;

    public DualKawaseBlurSettings settings;

    private Material _material;
    private DualKawaseBlurUtil _blurUtil;

    /// <summary>
    /// A null material leaves the manager uninitialised, and DrawCurrentFrame then reports failure
    /// by calling its callback with null.
    /// </summary>
    public void Init(Material kBlurMaterial)
    {
        if (kBlurMaterial == null)
        {
            Debug.LogError("[CaptureBlurManager] Init 失败: kBlurMaterial 为 null");
            return;
        }

        _material = kBlurMaterial;
        _blurUtil = new DualKawaseBlurUtil(_material);
        settings = _blurUtil.Settings;
    }

    private void Awake()
    {
    }

    private void Start()
    {
        _reading = false;
    }

    RenderTexture _target;
    private Action<RenderTexture> _readCB;
    private float _timeout;
    private bool _reading;

    /// <summary>
    /// Each call takes a new temporary texture at the current screen size and overwrites _target
    /// and the pending callback. With captureWithUI a coroutine fills the texture at end of frame.
    /// Otherwise the capture is scheduled at the BeforeRenderingPostProcessing pass event, and
    /// Update waits for whatever handles that pass to clear enable.
    /// </summary>
    public void DrawCurrentFrame(float captureSize, bool captureWithUI, Action<RenderTexture> cb = null)
    {
        if (_material == null)
        {
            Debug.LogError("[CaptureBlurManager] DrawCurrentFrame 失败: _material 为 null，请先调用 Init 方法");
            cb?.Invoke(null);
            return;
        }

        _target = RenderTexture.GetTemporary(Screen.width, Screen.height);
        _target.name = "CameraTexture";
        _target.wrapMode = TextureWrapMode.Clamp;
        _target.filterMode = FilterMode.Bilinear;

        if (_target != null)
        {
            _material.mainTexture = _target;

            _timeout = _delayToTimeout;

            _reading = true;
            _readCB = cb;

            CaptureScreenSettings.Instance.targetTexture = _target;
            CaptureScreenSettings.Instance.enable = true;
            CaptureScreenSettings.Instance.captureWithUI = captureWithUI;
            CaptureScreenSettings.Instance.captureSize = captureSize;

            if (captureWithUI)
            {
                StartCoroutine(BlitAtEndOfFrame());
            }
            else
            {
                CaptureScreenSettings.Instance.renderPassEvent = RenderPassEvent.BeforeRenderingPostProcessing;
            }
        }
        else
        {
            Debug.LogError("DrawCurrentFrame error: target renderTexture is null");

            if (cb != null)
            {
                cb.Invoke(_target);
            }

            _reading = false;
        }
    }

    IEnumerator BlitAtEndOfFrame()
    {
        // Waiting for end of frame lets all of the frame's rendering finish before the blit;
        // clearing enable afterwards is what Update takes as completion.
        yield return _endOfFrame;
        //after current frame rendering done.
        Graphics.Blit(null, _target);
        CaptureScreenSettings.Instance.enable = false;
    }

    void Update()
    {
        if (_reading)
        {
            if (CaptureScreenSettings.Instance.enable == false)
            {
                //on-demand captured background
                OnCaptureFinished();
            }
            else
            {
                UpdateTimeout();
            }
        }
    }

    private void OnCaptureFinished()
    {
        // The blur is applied to the captured texture before the callback receives it.
        _blurUtil.Blur(CaptureScreenSettings.Instance.targetTexture, CaptureScreenSettings.Instance.captureWithUI, CaptureScreenSettings.Instance.captureSize);

        if (_readCB != null)
        {
            _readCB(_target);
            _readCB = null;
        }

        _reading = false;
    }

    private void UpdateTimeout()
    {
        // On timeout the callback still receives the texture, unblurred, and reading stops.
        _timeout -= Time.deltaTime;
        if (_timeout < 0)
        {
            Debug.LogError($"CaptureScreenFeature Timeout after: {_delayToTimeout} sec");

            if (_readCB != null)
            {
                _readCB(_target);
                _readCB = null;
            }

            _reading = false;
        }
    }

    /// <summary>
    /// Returns the texture to Unity's temporary pool; call it once the texture passed to the
    /// callback is no longer needed.
    /// </summary>
    public void ReleaseTarget()
    {
        if (_target != null)
        {
            RenderTexture.ReleaseTemporary(_target);
        }
    }

    public void Release()
    {
        this._readCB = null;
        this.settings = null;
        this._material = null;

        this._blurUtil?.Release();
        this._blurUtil = null;
    }
}
