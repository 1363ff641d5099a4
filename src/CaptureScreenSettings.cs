using UnityEngine;
using UnityEngine.Rendering.Universal;

/// <summary>
/// What the screen-capture render pass is asked to do: while enable is set it copies the frame
/// (with or without the UI, scaled by captureSize) into targetTexture at renderPassEvent, and
/// clears enable when the copy is done.
/// </summary>
public class CaptureScreenSettings
{
    public static CaptureScreenSettings Instance { get; } = new CaptureScreenSettings();

    public bool enable;
    public bool captureWithUI;
    public float captureSize = 1f;
    public RenderTexture targetTexture;
    public RenderPassEvent renderPassEvent = RenderPassEvent.AfterRenderingPostProcessing;
}
