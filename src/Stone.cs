/*
 * Sorts the sprite by height: y 1.5 gives order −150, so lower stones draw in front.
 */
using UnityEngine;

public class Stone : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        gameObject.GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(transform.position.y * 100) * -1;
    }
}
