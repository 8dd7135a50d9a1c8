// Stand-in for Unity's UnityEngine.Gizmos (editor scene-view drawing): nothing is drawn.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }
}
