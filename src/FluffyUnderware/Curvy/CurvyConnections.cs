/*
 * Enums for Bezier interpolation modes and connection heading in the Curvy namespace.
 */
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    #region AdvBezier

    /// <summary>
    /// Interpolation modes used for AdvBezier
    /// </summary>
    public enum CurvyAdvBezierModeEnum
    {
        None=0,
        Direction=1,
        Length=2,
        /// <summary>
        /// Combine is 8, and 4 is unused here; in the next enum 4 is Connections.
        /// </summary>
        Combine=8
    }
    #endregion
    #region Interpolation

    /// <summary>
    /// Interpolation modes
    /// </summary>
    public enum CurvyBezierModeEnum
    {
        None=0,
        Direction=1,
        Length=2,
        Connections=4,
        Combine=8
    }
    #endregion
    #region Connections


    public enum ConnectionHeadingEnum
    {
        /// <summary>
        /// Minus, Sharp and Plus map to -1, 0 and 1, and Auto sits outside that range at 2.
        /// </summary>
        Auto=2,
        Minus=-1,
        Sharp=0, 
        Plus=1
    }
    #endregion
}
