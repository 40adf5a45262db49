using UnityEngine;

namespace FluffyUnderware.Curvy.Generator
{
    /// <summary>
    /// Defines an interface that supports data requests on a module
    /// </summary>
    public interface IOnRequestProcessing
    {
        /// <summary>
        /// Called by any slot assigned to this module on data request.
        /// </summary>
        /// <param name="requestedBy">The slot that requested the data.</param>
        /// <param name="requestedSlot">the slot that was requested.</param>
        /// <param name="requests">the request parameters</param>
        /// <returns>a CGData array with fitting index in respect to the requests</returns>
        CGData[] OnSlotDataRequest(CGModuleInputSlot requestedBy, CGModuleOutputSlot requestedSlot, params CGDataRequestParameter[] requests);
    }
}
