/*
 * Jitters the camera's local position randomly around its rest position for a set time, then
 * restores it.
 */
using UnityEngine;

public class ShakeCamera : MonoBehaviour {
	public float time = 0.1f, amp = 0.25f;

	bool shaking;
	/// <summary>
	/// The rest position is captured in Start, and both shaking and Stop work from it.
	/// </summary>
	Vector3 pos;

	public static ShakeCamera Instance;

	void Start() {
		Instance = this;
		pos = transform.localPosition;
	}
	
	void Update () {
		if (shaking) transform.localPosition = pos + Random.insideUnitSphere * amp;
	}

	public void Shake(float Time, float Amp) {
		time = Time;
		amp = Amp;
		shaking = true;
		Invoke("Stop", time);
	}

	void Stop() {
		shaking = false;
		transform.localPosition = pos;
	}
}
