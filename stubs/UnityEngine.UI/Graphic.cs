// Stand-in for Unity's UnityEngine.UI.Graphic (plain state, no drawing).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;

        // UI objects carry a RectTransform as their transform.
        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }
}
