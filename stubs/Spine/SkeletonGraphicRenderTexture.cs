// Stand-in for spine-unity's example component SkeletonGraphicRenderTexture: the settings of the quad that shows the skeleton rendered to a texture (colour, passes, quad material, page materials); nothing is rendered.
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity.Examples
{
    [RequireComponent(typeof(SkeletonGraphic))]
    public class SkeletonGraphicRenderTexture : MonoBehaviour
    {
        public struct TextureMaterialPair
        {
            public Texture texture;
            public Material material;

            public TextureMaterialPair(Texture texture, Material material)
            {
                this.texture = texture;
                this.material = material;
            }
        }

        public Color color = Color.white;
        public int[] shaderPasses = new int[0];
        public Material quadMaterial;
        public List<TextureMaterialPair> meshRendererMaterialForTexture = new List<TextureMaterialPair>();
    }
}
