/*
 * Gives each spawned blood piece an outward physics burst at spawn.
 */
using UnityEngine;

public class Blood : MonoBehaviour {
	public float force = 10000;
	
	void Start () {
		GetComponent<Rigidbody>().AddExplosionForce(force, transform.position, 1);
	}
}
