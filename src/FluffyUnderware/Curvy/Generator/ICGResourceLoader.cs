using UnityEngine;

namespace FluffyUnderware.Curvy.Generator
{
    /// <summary>
    /// Defines a loader handler for custom resources
    /// </summary>
    public interface ICGResourceLoader
    {
        /// <summary>
        /// called to create a new instance of a linked object
        /// </summary>
        /// <returns>a new instance item</returns>
        Component Create(CGModule module, string context);

        /// <summary>
        /// called to destroy an instance of a linked object
        /// </summary>
        /// <param name="obj"></param>
        void Destroy(CGModule module, Component obj, string context, bool kill);
    }
}
