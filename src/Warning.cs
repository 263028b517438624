/*
 * Loads scene index 1 as soon as any key is pressed.
 */
using UnityEngine;

public class Warning : MonoBehaviour {	
	void Update () {
		if (Input.anyKeyDown) Application.LoadLevel(1);
	}
}
