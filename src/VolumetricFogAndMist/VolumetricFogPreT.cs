/*
 * Forwards the camera's pre-render, image-effect and post-render events to the assigned
 * VolumetricFog. Each call is skipped while fog is unset.
 */
using UnityEngine;
using System.Collections;

namespace VolumetricFogAndMist {
	[RequireComponent (typeof(Camera))]
	[RequireComponent (typeof(VolumetricFog))]
    [ExecuteInEditMode]
    public class VolumetricFogPreT : MonoBehaviour,IVolumetricFogRenderComponent {

        public VolumetricFog fog { get; set; }

        void OnPreRender() {
            if (fog != null) {
                fog.DoOnPreRender();
            }
	    }

        /// <summary>
        /// Runs this effect after opaque geometry and before transparent objects.
        /// </summary>
        [ImageEffectOpaque]
        void OnRenderImage (RenderTexture source, RenderTexture destination) {
            if (fog != null) {
                fog.DoOnRenderImage(source, destination);
            }
        }

        /// <summary>
        /// When improveTransparency is set, the post-render work waits for the end of the frame,
        /// then checks fog again before calling it.
        /// </summary>
        IEnumerator OnPostRender () {
        if (fog!=null && fog.improveTransparency) {   
            yield return new WaitForEndOfFrame();
            if (fog != null) {
                fog.DoOnPostRender();
            }
        }
        }

         public void DestroySelf() {
            DestroyImmediate(this);
        }
    }

}
