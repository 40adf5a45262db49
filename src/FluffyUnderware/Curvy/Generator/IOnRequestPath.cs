using UnityEngine;

namespace FluffyUnderware.Curvy.Generator
{
    /// <summary>
    /// Defines a generator that has access to a spline orpath.
    /// </summary>
    public interface IOnRequestPath : IOnRequestProcessing
    {
        /// <summary>
        /// The path's length.
        /// </summary>
        float PathLength { get; }
        /// <summary>
        /// Indicates that the path is closed and has an extra connection between start/end
        /// </summary>
        bool PathIsClosed{ get; }
    }
}
