// The engine's part: lays out the four scenes and plays a frame for each line of input.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.ImageEffects;

public static class Example {
	public static void Main(string[] args) {
		// The scene index comes from the first argument and defaults to 0, the warning scene;
		// int.Parse throws on an argument that is not a whole number.
		Load(args.Length > 0 ? int.Parse(args[0]) : 0);
		Play(Console.In);
	}

	public static void Load(int scene) {
		// Each scene's place in this array is its index: 0 warning, 1 menu, 2 level, 3 finale.
		// Engine.Load and Application.LoadLevel go by these indexes, so the array must be filled
		// before Engine.Load runs it.
		Engine.scenes = new Action[] { WarningScene, MenuScene, LevelScene, FinaleScene };
		Engine.Load(scene);
	}

	// Each line: an optional count, then the buttons and keys held, 'words typed and look.
	public static void Play(TextReader input) {
		string line;
		while ((line = input.ReadLine()) != null) {
			// For example, "20 Vertical" gives count 20 and words ["Vertical"]. "R" has no leading
			// number, so it gives count 1 and words ["R"]. An empty line gives no words and count
			// 1, which plays one frame with nothing held.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int count;
			if (words.Length > 0 && int.TryParse(words[0], out count)) words = words.Skip(1).ToArray();
			else count = 1;
			foreach (string w in words)
				if (w.StartsWith("'")) InputField.selected.text += w.Substring(1);
			for (int i = 0; i < count; i++) {
				// "look" prints every tagged object's tag, name and position before each of the
				// line's frames. Untagged objects, whose tag is null, are skipped.
				if (words.Contains("look"))
					foreach (GameObject o in Engine.objects)
						if (o.tag != null) Engine.Log(o.tag + " " + o.name + " " + o.transform.position);
				// Every repeated frame holds the same word array. From the second frame on, the
				// previous keys equal the held ones, so GetButtonDown and anyKeyDown report a
				// press only on a line's first frame.
				Engine.Frame(words);
			}
		}
	}

	static void WarningScene () {
		new GameObject("warning").AddComponent<Warning>();
	}

	static void MenuScene () {
		MainMenu menu = new GameObject("menu").AddComponent<MainMenu>();
		menu.title1 = new GameObject("title1");
		menu.input = menu.title1.AddComponent<InputField>();
		// Selecting the field makes it InputField.selected, so the quoted words in Play land in
		// its text.
		menu.input.Select();
		menu.title2 = new GameObject("title2");
		menu.backstoryUI = menu.title2.AddComponent<Text>();
		menu.backstory = new[] { "THEY TOOK YOUR MCGUFFIN.", "NOBODY TAKES YOUR MCGUFFIN.", "GET IT BACK." };
		menu.nicknames = new[] { "THE SHADOW", "QUIET FEET", "NO ALARMS" };
		menu.white = new GameObject("white");
		menu.source = menu.gameObject.AddComponent<AudioSource>();
		menu.gunSubmit = new AudioClip("gunshot");
	}

	static void FinaleScene () {
		Finale finale = new GameObject("finale").AddComponent<Finale>();
		finale.backstory = new[] { "YOU GOT IT BACK.", "NOBODY SAW YOU.", "THE END." };
		finale.backstoryUI = new GameObject("text").AddComponent<Text>();
		finale.white = new GameObject("white");
		finale.source = finale.gameObject.AddComponent<AudioSource>();
		finale.gunSubmit = new AudioClip("gunshot");
	}

	// Along z: the start at 0, the McGuffin at 5, a guard standing watch at 12, one patrolling across at 25.
	static void LevelScene () {
		GameObject player = Place("player", 0, 0, "Player");
		player.AddComponent<CharacterController>();
		FirstPersonController controller = player.AddComponent<FirstPersonController>();
		StealthMotor motor = player.AddComponent<StealthMotor>();
		// Prefab takes the gun out of Engine.objects, so the engine never starts or updates its
		// components by itself. They are reached through the fields set here.
		GameObject gun = Prefab("gun");
		gun.tag = "Wep";
		PlayerWeapon weapon = gun.AddComponent<PlayerWeapon>();
		weapon.anim = gun.AddComponent<Animator>();
		weapon.source = gun.AddComponent<AudioSource>();
		weapon.fireSound = new AudioClip("fire");
		weapon.muzzleFlash = gun.AddComponent<ParticleSystem>();
		player.AddComponent<WeaponManager>().weapon = weapon;
		GameObject eye = new GameObject("camera") { tag = "MainCamera" };
		// Setting parent keeps the world position: the eye, at the world origin, gets
		// localPosition (0, -1, 0) under the player at y 1. The next line then overrides it with a
		// local offset, so the eye sits at world y 1.6 and follows the player.
		eye.transform.parent = player.transform;
		eye.transform.localPosition = new Vector3(0, 0.6f, 0);
		eye.AddComponent<Camera>();
		eye.AddComponent<ShakeCamera>();
		motor.vignette = eye.AddComponent<VignetteAndChromaticAberration>();

		AudioInstance audio = new GameObject("audio").AddComponent<AudioInstance>();
		audio.source = audio.gameObject.AddComponent<AudioSource>();
		audio.clips = new[] { "death", "raise", "investigate", "chase", "pickup" }.Select(n => new AudioClip(n)).ToArray();

		GameManager manager = new GameObject("manager").AddComponent<GameManager>();
		manager.gameOver = new GameObject("gameover");
		manager.objective = new GameObject("objective").AddComponent<Text>();
		manager.objective.text = "OBJECTIVE: FIND THE MCGUFFIN";
		manager.ending = Place("ending", 0, 0, null);
		manager.ending.AddComponent<EndingPoint>();
		manager.ending.AddComponent<Collider>().isTrigger = true;
		manager.onGameOver = new UnityEvent();
		// On game over, the listener disables the FirstPersonController, so Engine.Frame no longer
		// calls its Update and the held movement buttons stop moving the player.
		manager.onGameOver.AddListener(() => controller.enabled = false);

		GameObject mcguffin = Place("mcguffin", 0, 5, null);
		mcguffin.AddComponent<Mcguffin>();
		mcguffin.AddComponent<Collider>().isTrigger = true;

		GameObject blood = Prefab("blood");
		blood.AddComponent<Blood>();
		blood.AddComponent<Rigidbody>();
		// The watching guard's only waypoint is its own spot at x 0. The patroller gets two
		// waypoints, at x -4 and x 4 on its line z = 25.
		Guard("guard", 0, 12, blood, 0);
		Guard("patrol", 0, 25, blood, -4, 4);
	}

	static void Guard(string name, float x, float z, GameObject blood, params float[] waypoints) {
		GameObject guard = Place(name, x, z, "Enemy");
		AIAgent agent = guard.AddComponent<AIAgent>();
		// Each waypoint value becomes an untagged object at (w, 1, z) on the guard's own z line.
		agent.waypoints = waypoints.Select(w => Place("waypoint", w, z, null).transform).ToArray();
		agent.blood = blood;
		guard.AddComponent<NavMeshAgent>();
		guard.AddComponent<Animator>();
		// The first collider, with radius 1, is the solid body that rays and other triggers meet.
		// The second, with radius 8, is a trigger used for sight. GetComponent<Collider> on a
		// guard returns the first one added, the body.
		guard.AddComponent<Collider>().radius = 1;
		Collider sight = guard.AddComponent<Collider>();
		sight.radius = 8;
		sight.isTrigger = true;
	}

	static GameObject Place(string name, float x, float z, string tag) {
		GameObject o = new GameObject(name) { tag = tag };
		// Every placed object stands at height 1.
		o.transform.position = new Vector3(x, 1, z);
		return o;
	}

	static GameObject Prefab(string name) {
		GameObject o = new GameObject(name);
		// The object is taken back out of the scene list that its constructor joined. It then gets
		// no Start or Update and can't be found by tag, but it can still be copied with
		// Instantiate.
		Engine.objects.Remove(o);
		return o;
	}
}
