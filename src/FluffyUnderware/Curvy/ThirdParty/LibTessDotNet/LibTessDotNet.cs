/*
 * Delegate and enums that configure LibTessDotNet tessellation: contour orientation, output
 * element type and winding rule.
 */
namespace FluffyUnderware.Curvy.ThirdParty.LibTessDotNet
{
    /// <summary>
    /// Builds the data for a new vertex from the data of nearby vertices and their weights.
    /// </summary>
    public delegate object CombineCallback(Vec3 position, object[] data, float[] weights);

    public enum ContourOrientation
    {
        Original,
        Clockwise,
        CounterClockwise
    }

    public enum ElementType
    {
        Polygons,
        ConnectedPolygons,
        BoundaryContours
    }

    public enum WindingRule
    {
        EvenOdd,
        NonZero,
        Positive,
        Negative,
        AbsGeqTwo
    }
}
