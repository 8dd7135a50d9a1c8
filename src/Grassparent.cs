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
                child.gameObject.GetComponent<BoxCollider2D>().enabled = true;
                Grass grs = child.gameObject.GetComponent<Grass>();
                if (!grs.isActiveAndEnabled) grs.enabled = true;
                grs.SetAlpha();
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
                Grass grs = child.gameObject.GetComponent<Grass>();
                grs.ReturnAlpha();
                if (grs.isActiveAndEnabled)
                {
                    grs.enabled = false;
                }
            }
        }
    }
}
