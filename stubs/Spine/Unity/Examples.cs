// Stand-in for spine-unity's Spine.Unity.Examples namespace, which src only imports with `using`.
namespace Spine.Unity.Examples
{
    // A namespace exists in a compiled assembly only if it holds a type.
    internal static class NamespaceMarker { }
}
