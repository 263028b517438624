/*
 * Steps through backstory lines on each Submit press with a flash and sound, then loads scene 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Finale : MonoBehaviour {
	public GameObject white;
	public AudioSource source;
	public AudioClip gunSubmit;
	public string[] backstory;
	public Text backstoryUI;

	int i;

	void Start () {
		white.SetActive(true);
		StartCoroutine(Flash());
		backstoryUI.text = backstory[i];
	}
	
	void Update () {
		if (Input.GetButtonDown("Submit")) {
			StartCoroutine(Flash());
			backstoryUI.text = backstory[i + 1];
			if (i < backstory.Length - 2)
				i ++;
			else
				Application.LoadLevel(0);
		}
	}

	IEnumerator Flash() {
		source.PlayOneShot(gunSubmit);
		white.SetActive(true);
		yield return new WaitForSeconds(0.075f);
		white.SetActive(false);
	}
}
