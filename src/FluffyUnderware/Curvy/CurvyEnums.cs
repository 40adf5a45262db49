namespace FluffyUnderware.Curvy
{
    #region In / Out
    /// <summary>
    /// Plane used for import/export of 2d splines
    /// </summary>
    public enum CurvyPlane
    {
        /// <summary>
        /// XY plane is used
        /// </summary>
        XY = 0,
        /// <summary>
        /// XZ plane is used
        /// </summary>
        XZ = 1,
        /// <summary>
        /// YZ plane is used
        /// </summary>
        YZ = 2,
    }
    #endregion
}

namespace FluffyUnderware.Curvy.ImportExport
{
    /// <summary>
    /// Defines the "space" to use for serialization
    /// </summary>
    public enum CurvySerializationSpace
    {
        /// <summary>
        /// World Space
        /// </summary>
        Global,
        /// <summary>
        /// Local Space
        /// </summary>
        Local,
    }
}
