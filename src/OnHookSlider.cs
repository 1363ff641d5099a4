/*
 * Sets each listed image's material _Mask_Offset2 y to the progress, skipping null images and ones
 * on the default material.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnHookSlider : MonoBehaviour
{
    public Image[] imgs;

    public void SetProgress(float progress)
    {
        if (imgs != null)
        {
            for (int i = 0; i < imgs.Length; i++)
            {
                var img = imgs[i];
                if (img && img.material != img.defaultMaterial)
                {
                    imgs[i].material.SetVector("_Mask_Offset2", new Vector4(0, progress, 0, 0));
                }
            }
        }
    }
}
