using UnityEngine;

namespace FluffyUnderware.Curvy
{
    /// <summary>
    /// The generic form returns a typed result, while the non-generic base returns object.
    /// </summary>
    public interface ICurvyInterpolatableMetadata<U> : ICurvyMetadata, ICurvyInterpolatableMetadata
    {
        /// <summary>
        /// Interpolate betewwn more Metadata objects
        /// </summary>
        /// <param name="b">The tango object</param>
        /// <param name="f">Interpolation factor: 0 = this, 1 = tango</param>
        U Interpolate(ICurvyMetadata b, float f);
    }

    /// <summary>
    /// Lets callers interpolate metadata without knowing its value type.
    /// </summary>
    public interface ICurvyInterpolatableMetadata : ICurvyMetadata
    {
        /// <summary>
        /// Value as Object
        /// </summary>
        object Value { get; }
        /// <summary>
        /// Interpolate generic objects
        /// </summary>
        /// <param name="b">The tango object</param>
        /// <param name="f">Interpolation factor: 0 = this, 1 = tango</param>
        object InterpolateObject(ICurvyMetadata b, float f);
    }
}
