// Stand-in for namespaces that src only imports and never uses: those of the libraries UniRx, TextMesh Pro (TMPro) and
// Odin Inspector (Sirenix.OdinInspector), and SmartPoolUtils, GameHelper and TextManager, which no file here declares.
// A namespace exists for another assembly only if it holds a type, so each gets an internal marker.
namespace UniRx { internal static class NamespaceMarker { } }
namespace TMPro { internal static class NamespaceMarker { } }
namespace Sirenix.OdinInspector { internal static class NamespaceMarker { } }
namespace SmartPoolUtils { internal static class NamespaceMarker { } }
namespace GameHelper { internal static class NamespaceMarker { } }
namespace TextManager { internal static class NamespaceMarker { } }
