/*
 * Scene singleton that plays clips by index through one shared AudioSource.
 */
using UnityEngine;

public class AudioInstance : MonoBehaviour {
	public AudioSource source;
	public AudioClip[] clips;
	public static AudioInstance Instance;
	
	void Start () {
		Instance = this;
	}

	public void PlaySound(int num) {
		source.PlayOneShot(clips[num]);
	}
}
