/*
 * Spawns a copy of the assigned weapon at this position, parented here, or prints a message when
 * none is set.
 */
using UnityEngine;

public class WeaponManager : MonoBehaviour {
	public PlayerWeapon weapon;

	void Start () {
		if (weapon != null) {
			PlayerWeapon newWeapon = Instantiate(weapon, transform.position, weapon.transform.rotation);
			newWeapon.gameObject.transform.parent = transform;
		} else {
			print("NO WEAPON SCRIPT ATTACHED YOU FUCK");
		}
	}
	
	void Update () {
		
	}
}
