/*
 * Forwards the camera's image-effect pass to the assigned VolumetricFog. Nothing runs until fog is
 * set.
 */
using UnityEngine;

namespace VolumetricFogAndMist {

	[RequireComponent (typeof(Camera))]
	[RequireComponent (typeof(VolumetricFog))]
    [ExecuteInEditMode]
    public class VolumetricFogPosT : MonoBehaviour, IVolumetricFogRenderComponent {

        public VolumetricFog fog { get; set; }

        void OnRenderImage(RenderTexture source, RenderTexture destination) {
            if (fog != null) {
                fog.DoOnRenderImage(source, destination);
            }
	    }

        public void DestroySelf() {
            // DestroyImmediate removes the component at once, which also works in edit mode.
            DestroyImmediate(this);
        }
    }

}
