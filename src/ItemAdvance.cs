/*
 * MonoBehaviour holding an item image, a click button and an advanced transmute model for one list
 * entry.
 */
using UnityEngine;
using UnityEngine.UI;
public class ItemAdvance : MonoBehaviour {

    public Image Item;
    private UIButton BtnItemClick;
    public ItemAdvanceTransmuteModel itemNormalModel;
    public void SetData(ItemAdvanceTransmuteModel item)
    {

    }
}
