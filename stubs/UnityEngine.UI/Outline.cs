// Stand-in for Unity's UnityEngine.UI.Outline text effect (its colour as plain state, no drawing).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Outline : UIBehaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
    }
}
