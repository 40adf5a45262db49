namespace FluffyUnderware.DevTools
{
    /// <summary>
    /// Defines a special Singleton behaviour
    /// </summary>
    public interface IDTSingleton {
        /// <summary>
        /// called, when a second instance appeared and merging of contents need to be done
        /// </summary>
        /// <param name="newInstance">The new instance that gets destroyed</param>
        void MergeDoubleLoaded(IDTSingleton newInstance);
    }
}
