// Plain stand-in for UnitySteer2D, written for this project: the scripts import these namespaces but use
// no type from them, so each namespace holds one empty placeholder type only so the usings compile.
namespace UnitySteer2D
{
    public static class UnitySteer2DPlaceholder { }
}

namespace UnitySteer2D.Behaviors
{
    public static class BehaviorsPlaceholder { }
}
