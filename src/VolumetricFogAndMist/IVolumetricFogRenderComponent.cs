/*
 * Internal contract for components tied to a VolumetricFog that can destroy themselves.
 */
namespace VolumetricFogAndMist
{
    interface IVolumetricFogRenderComponent
    {
        VolumetricFog fog { get; set; }
        void DestroySelf();
    }
}
