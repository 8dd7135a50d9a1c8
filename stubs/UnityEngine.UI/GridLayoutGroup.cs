// Stand-in for Unity's UnityEngine.UI.GridLayoutGroup (layout settings as plain state, no layout pass).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 spacing = Vector2.zero;
    }
}
