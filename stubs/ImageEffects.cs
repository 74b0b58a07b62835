// Stand-in for Unity's standard assets image effects: only the namespace, which SetJairo names.
namespace UnityStandardAssets.ImageEffects
{
    internal static class Namespace { }
}
