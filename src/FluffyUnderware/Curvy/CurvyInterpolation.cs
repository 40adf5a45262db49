using System;
using UnityEngine;

namespace FluffyUnderware.Curvy {
    #region enums

    /// <summary>
    /// Possible Interpolation types for a spline
    /// </summary>
    public enum CurvyInterpolation
    {
        /// <summary>
        /// Linear
        /// </summary>
        Linear,
        /// <summary>
        /// CatmullRom
        /// </summary>
        CatmullRom,
        /// <summary>
        /// TCB
        /// </summary>
        TCB,
        /// <summary>
        /// Bezier
        /// </summary>
        Bezier
    }

    /// <summary>
    /// Mode to use for calculating orientation
    /// </summary>
    public enum OrientationModeEnum
    {
        /// <summary>
        /// None
        /// </summary>
        None,
        /// <summary>
        /// Mixing of orientation value and orientation tangent
        /// </summary>
        Orientation,
        /// <summary>
        /// Pure orientation tangent values
        /// </summary>
        Tangent
    }

    /// <summary>
    /// Defines the axis of choice
    /// </summary>
    public enum OrientationAxisEnum
    {
        /// <summary>
        /// Up
        /// </summary>
        Up,
        /// <summary>
        /// Down
        /// </summary>
        Down,
        /// <summary>
        /// Forward
        /// </summary>
        Forward,
        /// <summary>
        /// Backward
        /// </summary>
        Backward,
        /// <summary>
        /// Left
        /// </summary>
        Left,
        /// <summary>
        /// Right
        /// </summary>
        Right
    }

    /// <summary>
    /// Defines how to use the spline's orientation
    /// </summary>
    public enum CurvyOrientation
    {
        /// <summary>
        /// no Orientation applied
        /// </summary>
        None,
        /// <summary>
        /// Dynamic orientation
        /// <para>Controlpoint orientation are calculated automatically acording to NORs or spline tangents</para>
        /// </summary>
        Dynamic,
        /// <summary>
        /// static Orientation (=unmodified Controlpoint orientation)
        /// </summary>
        Static
    }


    /// <summary>
    /// Picks the span over which orientation swirl gets spread.
    /// </summary>
    public enum CurvyOrientationSwirl
    {
        /// <summary>
        /// No swirl calculation
        /// </summary>
        None,
        /// <summary>
        /// The orientation swirl is calculated along the whole spline
        /// </summary>
        Segment,
        /// <summary>
        /// The orientation swirl is calculated based on the anchor distance (Hierarchy will be ignored)
        /// </summary>
        AnchorGroup,
        /// <summary>
        /// The orientation swirl is calculated based on the anchor distance along the hierarchy
        /// </summary>
        AnchorGroupAbs
    }

    /// <summary>
    /// Defines how a interpolation point should be clamped
    /// </summary>
    public enum CurvyClamping
    {
        /// <summary>
        /// Clamping at endpoints
        /// </summary>
        Clamp,
        /// <summary>
        /// Looping between endpoints
        /// </summary>
        Loop,
        /// <summary>
        /// Ping-Pong trough the endpoints, reversing it's direction
        /// </summary>
        PingPong
    }

    /// <summary>
    /// Different spline update types
    /// </summary>
    public enum CurvyUpdateMethod
    {
        /// <summary>
        /// Update method: Update
        /// </summary>
        Update,
        /// <summary>
        /// Update method: LateUpdate
        /// </summary>
        LateUpdate,
        /// <summary>
        /// Update method: FixedUpdate
        /// </summary>
        FixedUpdate
    }

    /// <summary>
    /// How a position on a spline is expressed
    /// </summary>
    public enum CurvyPositionMode
    {
        /// <summary>
        /// Relative position
        /// </summary>
        Relative,
        /// <summary>
        /// Position in world units
        /// </summary>
        WorldUnits
    }

    /// <summary>
    /// Order in which repeating items are used
    /// </summary>
    public enum CurvyRepeatingOrderEnum
    {
        /// <summary>
        /// Row uses items in sequence; Random draws them in no set order.
        /// </summary>
        Random,
        Row
    }

    /// <summary>
    /// What gets marked dirty on a spline
    /// </summary>
    public enum SplineDirtyingType
    {
        /// <summary>
        /// OrientationOnly marks less as dirty than Everything.
        /// </summary>
        OrientationOnly,
        Everything
    }
    #endregion
}
