// Stand-in for Unity's UnityEngine.Renderer, SpriteRenderer, MeshRenderer, LineRenderer, TrailRenderer and TextMesh:
// plain state that the game sets and reads back; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public Renderer() { Visibility.Hook(); }
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        // Nothing is drawn: the line's points are not kept.
        public void SetPosition(int index, Vector3 position) { }
    }

    public class TrailRenderer : Renderer
    {
        // Seconds a trail point lives.
        public float time = 5f;

        // Forgets the trail drawn so far (there is none to forget here).
        public void Clear() { }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}
