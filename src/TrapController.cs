/*
 * Empty component; its Start and Update do nothing.
 */
using UnityEngine;

public class TrapController : MonoBehaviour {
    
	void Start () {
        
	}
	
	void Update () {
		
	}

}
