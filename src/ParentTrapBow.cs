/*
 * The first Player-tagged collider to enter this trigger starts the attack on each child TrapBow.
 */
using UnityEngine;

public class ParentTrapBow : MonoBehaviour {
    public bool tmp;
    
    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            // tmp latches true, so later entries do nothing.
            if (tmp == false)
            {
                foreach (Transform item in transform)
                {
                    item.GetComponent<TrapBow>().SetAnimation();
                }
                tmp = true;
            }
           
        }
    }

}
