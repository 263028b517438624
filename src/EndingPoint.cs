/*
 * Loads scene index 3 when the player enters this trigger.
 */
using UnityEngine;

public class EndingPoint : MonoBehaviour {
	void OnTriggerEnter(Collider c) {
		if (c.gameObject.tag == "Player") Application.LoadLevel(3);
	}
}
