using System;

namespace FluffyUnderware.DevTools
{
    /// <summary>
    /// Defines an Attribute type that supports Group parsing
    /// </summary>
    public interface IDTGroupParsingAttribute
    {
        /// <summary>
        /// Path to group the field in (separated by / for folders)
        /// </summary>
        string Path { get; }
    }

}
