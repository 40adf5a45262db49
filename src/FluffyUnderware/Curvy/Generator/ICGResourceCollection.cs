using UnityEngine;

namespace FluffyUnderware.Curvy.Generator
{
    /// <summary>
    /// Defines a resource collection
    /// </summary>
    public interface ICGResourceCollection
    {
        /// <summary>
        /// count of items in collection.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Items array.
        /// </summary>
        Component[] ItemsArray { get; }
    }
}
