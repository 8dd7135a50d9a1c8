// Stand-in for Unity's UnityEngine.UI.Selectable (the interactable flag of the UI controls).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        public virtual bool IsInteractable()
        {
            return interactable;
        }
    }
}
