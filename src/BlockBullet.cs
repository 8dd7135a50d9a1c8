/*
 * Empty MonoBehaviour: its Start and Update do nothing.
 */
using UnityEngine;

public class BlockBullet : MonoBehaviour {
	void Start () {
	}

	void Update () {
	}
}
