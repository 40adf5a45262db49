// Stand-in for the spline generator's types that the project's interfaces name, and the
// LibTessDotNet vector that it bundles. No registry serves them, and nothing calls them.
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    public interface ICurvyMetadata
    {
    }
}

namespace FluffyUnderware.Curvy.Generator
{
    public class CGModule : MonoBehaviour
    {
    }

    public class CGData
    {
    }

    public class CGModuleInputSlot
    {
    }

    public class CGModuleOutputSlot
    {
    }

    public class CGDataRequestParameter
    {
    }
}

namespace FluffyUnderware.Curvy.ThirdParty.LibTessDotNet
{
    public struct Vec3
    {
    }
}
