// Stand-in for Unity's UnityEngine.EventSystems.PointerEventData (plain data filled by whoever sends the pointer event).
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        // Screen position of the pointer.
        public Vector2 position { get; set; }

        // Camera of the canvas the press landed on (null for an overlay canvas).
        public Camera pressEventCamera { get; set; }
    }
}
