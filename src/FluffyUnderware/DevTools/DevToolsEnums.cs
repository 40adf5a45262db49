namespace FluffyUnderware.DevTools
{
    /// <summary>
    /// Type of a message
    /// </summary>
    public enum DTMessageType
    {
        None,
        Info,
        Warning,
        Error
    }

    /// <summary>
    /// Clamping applied to a value
    /// </summary>
    public enum DTValueClamping
    {
        /// <summary>
        /// Range applies both the Min and the Max bound.
        /// </summary>
        None,
        Min,
        Max,
        Range
    }
}
