/*
 * Sends ambientColor to the global shader color _ROCAmbientColor every frame, in both edit mode
 * and play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class JClusterLightEnvoriment : MonoBehaviour
{
    [SerializeField]
    public Color ambientColor = new Color32(120, 120, 120, 255);
    private readonly int useageSize_ID = Shader.PropertyToID("_ROCAmbientColor");

    private void Update()
    {
        Shader.SetGlobalColor(useageSize_ID, ambientColor);
    }
}
