using UnityEngine;

namespace FluffyUnderware.Curvy.Generator
{
    /// <summary>
    /// Support Interface for blocks that request external inputs during instance procesing
    /// </summary>
    public interface IExternalInput
    {
        /// <summary>
        /// Indicates wether the block support IPE
        /// </summary>
        bool SupportsIPE { get; }
    }
}
