/*
 * Scene singleton for end-of-run UI. GameOver shows the game-over panel, hides the Wep-tagged
 * object and fires onGameOver, after which R reloads the current scene. GotObjective updates the
 * objective text and enables the ending object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
	public GameObject gameOver, ending;
	public Text objective;
	public UnityEngine.Events.UnityEvent onGameOver;
	public static GameManager Instance;

	bool dead;

	void Start () {
		Instance = this;
		gameOver.SetActive(false);
		ending.SetActive(false);
	}

	void Update () {
		if (dead && Input.GetKeyDown(KeyCode.R)) {
			Application.LoadLevel(Application.loadedLevel);
		}
	}

	public void GameOver() {
		dead = true;
		gameOver.SetActive(true);
		GameObject.FindGameObjectWithTag("Wep").SetActive(false);
		onGameOver.Invoke();
	}

	public void GotObjective() {
		objective.text = "OBJECTIVE: RETRIEVE MCGUFFIN TO STARTING LOCATION";
		ending.SetActive(true);
	}
}
