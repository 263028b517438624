/*
 * Handles the player's gun: holding Fire2 raises it, and Fire1 fires a raycast from the main
 * camera at a limited rate. HolsterManager runs before ShootingManager each frame, so firing sees
 * the current raise state.
 */
using UnityEngine;

public class PlayerWeapon : MonoBehaviour {
	[Header("Feedback Bullshit")]
	public Animator anim;
	public AudioSource source;
	public AudioClip fireSound, holsterSound;
	public ParticleSystem muzzleFlash;

	[Header("Number Bullshit")]
	public float fireInterval = 1;
	public float gunRange = 10;
	
	bool unholstered;
	float lastFire;
	float raiseTimer;

	void Start () {
		muzzleFlash.Stop();
	}
	
	void Update () {
		HolsterManager();
		ShootingManager();
	}

	void HolsterManager() {
		if (Input.GetButton("Fire2")) {
			unholstered = true;
			raiseTimer += Time.deltaTime;
		} else {
			unholstered = false;
			raiseTimer = 0;
		}
		// GetButtonDown is true only on the press frame, so the raise sound plays once per raise.
		if (Input.GetButtonDown("Fire2") && unholstered) {
			AudioInstance.Instance.PlaySound(1);
		}
		anim.SetBool("Unholstered", unholstered);
	}

	void ShootingManager() {
		// A raise time over 0.25 seconds is needed before firing. lastFire holds the next allowed
		// time: with fireInterval 1, a shot at 5.0 s allows the next one after 6.0 s.
		if (Input.GetButton("Fire1") && unholstered && Time.time > lastFire && raiseTimer > 0.25f) {
			lastFire = fireInterval + Time.time;
			source.PlayOneShot(fireSound);
			muzzleFlash.Play();
			ShakeCamera.Instance.Shake(0.2f, 0.4f);
			anim.SetTrigger("Fire");
			RaycastShoot();
		}
	}

	void RaycastShoot() {
		RaycastHit hit;
		if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, gunRange) && hit.transform.tag == "Enemy") {
			hit.transform.SendMessage("FuckingDie", SendMessageOptions.DontRequireReceiver);
		}
	}
}
