/*
 * Runs a name-entry screen, then shows one backstory line per Submit press, then loads scene 2.
 * Every step triggers Flash, which plays a sound and shows a white overlay for 0.075 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {
	public GameObject title1;
	public GameObject title2;
	public InputField input;
	public string[] backstory;
	public Text backstoryUI;
	public GameObject white;
	public AudioSource source;
	public AudioClip gunSubmit;
	public string[] nicknames;

	int i;
	string playerName;

	void Start () {
		white.SetActive(true);
		StartCoroutine(Flash());
		title1.SetActive(true);
		title2.SetActive(false);
	}
	
	void Update () {
		// Keeps the field focused and forces its text to upper case every frame.
		if (input != null) {
			input.Select();
			input.text = input.text.ToUpper();
		}
		if (Input.GetButtonDown("Submit")) {
			// The first Submit with a non-empty name leaves title1; an empty name does nothing.
			if (title1.activeSelf && input.text.Length > 0) {
				StartCoroutine(Flash());
				// Stores the entry as this object's name, which the next line reads back through
				// this.name and pairs with a random nickname.
				name = input.text;
				title1.SetActive(false);
				title2.SetActive(true);
				backstoryUI.text = "YOUR NAME:\n"+ this.name + " '" + nicknames[Random.Range(0, nicknames.Length)] + "' COOLASS";
			} else if (!title1.activeSelf) {
				StartCoroutine(Flash());
				backstoryUI.text = backstory[i];
				if (i < backstory.Length - 1)
					i ++;
				else
					Application.LoadLevel(2);
			}
		}
	}

	IEnumerator Flash() {
		source.PlayOneShot(gunSubmit);
		white.SetActive(true);
		yield return new WaitForSeconds(0.075f);
		white.SetActive(false);
	}
}
