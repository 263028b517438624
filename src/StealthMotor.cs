/*
 * Adds crouching, running and footstep noise on top of the first-person controller. Each frame it
 * reads input, eases height and vignette, and sets speeds from the starting walk speed. While the
 * player moves upright, it alerts enemies within a radius that is larger when running.
 */
using UnityEngine;

public class StealthMotor : MonoBehaviour {
	public float speedDivider = 2;
	public UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration vignette;

	UnityStandardAssets.Characters.FirstPerson.FirstPersonController fps;
	CharacterController cc;
	bool isCrouching, isRunning;
	float origSpeed;

	void Start () {
		fps = GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();
		cc = GetComponent<CharacterController>();
		origSpeed = fps.m_WalkSpeed;
	}
	
	void Update () {
		ToggleCrouch();
		LerpCam();
		if (isCrouching) {
			// With speedDivider 2 and a walk speed of 5, crouching sets both speeds to 2.5.
			// Standing restores 5 with a run speed of 10.
			ChangeSpeed(origSpeed / speedDivider, origSpeed / speedDivider);
		} else {
			ChangeSpeed(origSpeed, 10);
		}
		if (cc.velocity.magnitude > 0 && !isCrouching) {
			if (isRunning) {
				TriggerFootsteps(6);
			} else {
				TriggerFootsteps(3);
			}
		}
	}

	void ChangeSpeed(float _walkSpeed, float _runSpeed) {
		fps.m_WalkSpeed = _walkSpeed;
		fps.m_RunSpeed = _runSpeed;
	}

	void ToggleCrouch() {
		// Crouch toggles only without Shift and with nothing within 2 units above the camera, so
		// the player cannot stand under a low ceiling. Holding Shift forces standing.
		if (Input.GetButtonDown("Crouch") && !Input.GetKey(KeyCode.LeftShift) && !Physics.Raycast(Camera.main.transform.position, Camera.main.transform.up, 2)) {
			isCrouching = !isCrouching;
		}
		if (Input.GetKey(KeyCode.LeftShift)) {
			isRunning = true;
			isCrouching = false;
		} else {
			isRunning = false;
		}
	}

	void LerpCam() {
		if (isCrouching) {
			// Each frame moves a fraction of the remaining gap, so the height eases rather than
			// snaps.
			cc.height = Mathf.Lerp(cc.height, 0.2f, Time.deltaTime * 10);
			vignette.intensity = 0.3f;
		} else {
			cc.height = Mathf.Lerp(cc.height, 2.0f, Time.deltaTime * 10);
			vignette.intensity = 0.15f;
		}
	}

	void TriggerFootsteps(float radius) {
		Collider[] hit = Physics.OverlapSphere(transform.position, radius);
		foreach (Collider c in hit) {
			if (c.gameObject.tag == "Enemy") {
				c.SendMessage("HeardFootsteps", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
