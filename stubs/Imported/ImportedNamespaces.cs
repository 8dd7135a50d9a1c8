// Stand-in for libraries whose namespaces src only imports and never uses (UniRx, TextMesh Pro, Odin Inspector,
// SmartPool utilities, GameHelper, TextManager). A namespace exists for another assembly only if it holds a type,
// so each gets an internal marker.
namespace UniRx { internal static class NamespaceMarker { } }
namespace TMPro { internal static class NamespaceMarker { } }
namespace Sirenix.OdinInspector { internal static class NamespaceMarker { } }
namespace SmartPoolUtils { internal static class NamespaceMarker { } }
namespace GameHelper { internal static class NamespaceMarker { } }
namespace TextManager { internal static class NamespaceMarker { } }
