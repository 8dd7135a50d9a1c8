/*
 * A tile of the daily shop, which the shop never fills; it only lights its background.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemDaily : MonoBehaviour
{
    public Image BackGroundItem;
}
