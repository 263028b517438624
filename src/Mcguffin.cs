/*
 * When the player touches it, it completes the objective through GameManager and removes itself.
 */
using UnityEngine;

public class Mcguffin : MonoBehaviour {
	void OnTriggerEnter(Collider c) {
		if (c.gameObject.tag == "Player") {
			AudioInstance.Instance.PlaySound(4);
			GameManager.Instance.GotObjective();
			Destroy(this.gameObject);
		}
	}
}
