/*
 * Trigger around a group of Grass children. When an object tagged Player enters, each child gets
 * its collider and Grass component enabled and fades to half alpha. When it leaves, each child
 * returns to full alpha and has both turned off. Awake puts the group on layer 13.
 */
using UnityEngine;

public class Grassparent : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        gameObject.layer = 13;
	}
    
    private void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            foreach (Transform child in transform)
            {
                // Each child must carry both a BoxCollider2D and a Grass component; if either is
                // absent, these lines get null and throw.
                child.gameObject.GetComponent<BoxCollider2D>().enabled = true;
                Grass grass = child.gameObject.GetComponent<Grass>();
                if (!grass.isActiveAndEnabled) grass.enabled = true;
                grass.SetAlpha();
            }
        }
    }
    private void OnTriggerExit2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            foreach (Transform child in transform)
            {
                child.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                Grass grass = child.gameObject.GetComponent<Grass>();
                grass.ReturnAlpha();
                if (grass.isActiveAndEnabled)
                {
                    grass.enabled = false;
                }
            }
        }
    }
}
