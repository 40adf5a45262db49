// Stand-in for the fog renderer's main component (VolumetricFogAndMist.VolumetricFog), which no
// registry serves. It renders nothing: it keeps what the camera's fog components hand it.
using UnityEngine;

namespace VolumetricFogAndMist
{
    public class VolumetricFog : MonoBehaviour
    {
        public bool improveTransparency;
        public int preRenderCount;
        public int renderImageCount;
        public int postRenderCount;
        public RenderTexture lastSource;
        public RenderTexture lastDestination;

        public void DoOnPreRender()
        {
            preRenderCount++;
        }

        public void DoOnRenderImage(RenderTexture source, RenderTexture destination)
        {
            renderImageCount++;
            lastSource = source;
            lastDestination = destination;
        }

        public void DoOnPostRender()
        {
            postRenderCount++;
        }
    }
}
