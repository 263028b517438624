// Stand-in for the game engine, written from what src/ and the example call: no rendering and no
// real physics. Colliders are spheres, the screen and speakers are lines on standard output, and
// Engine plays frames of the scenes that the example lays out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static Action[] scenes;
		public static List<GameObject> objects = new List<GameObject>();
		internal static ICollection<string> held = new string[0], last = held;
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
		internal static int frame, next = -1;
		static HashSet<Tuple<Collider, Collider>> inside = new HashSet<Tuple<Collider, Collider>>();

		public static void Log(string s) {
			Console.WriteLine(Time.time.ToString("0.00") + " " + s);
		}

		public static void Load(int scene) {
			objects.Clear();
			routines.Clear();
			invokes.Clear();
			inside.Clear();
			next = -1;
			Application.loadedLevel = scene;
			Log("scene " + scene);
			scenes[scene]();
		}

		internal static object Call(object target, string method, params object[] args) {
			return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
		}

		internal static IEnumerable<T> Active<T>() {
			// Only the object's own activeSelf is checked, unlike Unity, where a child of an
			// inactive parent is inactive too.
			return objects.Where(o => o.activeSelf && !o.destroyed).SelectMany(o => o.comps.OfType<T>()).ToArray();
		}

		// One frame with these buttons and keys held.
		public static void Frame(ICollection<string> keys) {
			last = held;
			held = keys;
			// Start runs even for a disabled behaviour, unlike Unity, which waits until the script
			// is enabled.
			foreach (MonoBehaviour b in Active<MonoBehaviour>())
				if (!b.started) {
					b.started = true;
					Call(b, "Start");
				}
			foreach (MonoBehaviour b in Active<MonoBehaviour>())
				if (b.started && b.enabled) Call(b, "Update");
			foreach (Coroutine c in routines.ToArray())
				if (c.Ready()) c.Step();
			routines.RemoveAll(c => c.done);
			foreach (var i in invokes.ToArray())
				if (Time.time >= i.Item3) {
					invokes.Remove(i);
					Call(i.Item1, i.Item2);
				}
			foreach (AI.NavMeshAgent a in Active<AI.NavMeshAgent>()) a.Step();
			var now = new HashSet<Tuple<Collider, Collider>>();
			foreach (Collider t in Active<Collider>())
				foreach (Collider c in Active<Collider>())
					if (t.isTrigger && !c.isTrigger && t.gameObject != c.gameObject && Vector3.Distance(t.transform.position, c.transform.position) <= t.radius + c.radius)
						now.Add(Tuple.Create(t, c));
			foreach (var p in now.Except(inside)) p.Item1.gameObject.Send("OnTriggerEnter", p.Item2);
			foreach (var p in inside.Except(now)) p.Item1.gameObject.Send("OnTriggerExit", p.Item2);
			inside = now;
			objects.RemoveAll(o => o.destroyed);
			if (next >= 0) Load(next);
			frame++;
			Time.time = frame * Time.deltaTime;
		}
	}

	public class Object {
		// Copies the object and its components with their field values, at the given place.
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject from = original as GameObject ?? (original as Component).gameObject;
			GameObject copy = new GameObject(from.name) { tag = from.tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component c in from.comps) copy.comps.Add(c.CopyTo(copy));
			Object made = original is GameObject ? copy : copy.comps[from.comps.IndexOf(original as Component)];
			return (T)made;
		}

		public static void Destroy(GameObject obj) {
			obj.destroyed = true;
		}
	}

	public class GameObject : Object {
		public string name, tag;
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		internal List<Component> comps = new List<Component>();
		internal bool destroyed;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			comps.Add(c);
			return c;
		}

		public void SetActive(bool value) {
			if (value != activeSelf) Engine.Log((value ? "show " : "hide ") + name);
			activeSelf = value;
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeSelf && !o.destroyed);
		}

		internal void Send(string method, params object[] args) {
			foreach (MonoBehaviour b in comps.OfType<MonoBehaviour>().ToArray()) Engine.Call(b, method, args);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() {
			return gameObject.comps.OfType<T>().FirstOrDefault();
		}

		public void SendMessage(string method, SendMessageOptions options) {
			gameObject.Send(method);
		}

		internal Component CopyTo(GameObject obj) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = obj;
			return c;
		}
	}

	public class MonoBehaviour : Component {
		public bool enabled = true;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine { routine = routine, owner = gameObject };
			Engine.routines.Add(c);
			c.Step();
			return c;
		}

		public Coroutine StartCoroutine(string method) {
			return StartCoroutine((IEnumerator)Engine.Call(this, method));
		}

		public void Invoke(string method, float time) {
			Engine.invokes.Add(Tuple.Create(this, method, Time.time + time));
		}

		public static void print(object message) {
			Engine.Log(message.ToString());
		}
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal GameObject owner;
		internal bool done;
		object wait;
		int frame = -1;

		// Resumes at most once a frame, when what it yielded is over.
		internal bool Ready() {
			WaitForSeconds w = wait as WaitForSeconds;
			Coroutine c = wait as Coroutine;
			// A coroutine stops only once its owner is destroyed, unlike Unity, where deactivating
			// the object also stops it.
			return frame < Engine.frame && (owner.destroyed || (w == null || Time.time >= w.until) && (c == null || c.done));
		}

		internal void Step() {
			frame = Engine.frame;
			if (owner.destroyed || !routine.MoveNext()) done = true;
			else wait = routine.Current;
		}
	}

	public class WaitForSeconds {
		internal float until;

		public WaitForSeconds(float seconds) {
			until = Time.time + seconds;
		}
	}

	public class Transform : Component {
		Transform p;
		public Vector3 localPosition;
		public Quaternion rotation;

		public Transform parent {
			get { return p; }
			set { Vector3 w = position; p = value; position = w; }
		}

		public Vector3 position {
			get { return p == null ? localPosition : p.position + localPosition; }
			set { localPosition = p == null ? value : value - p.position; }
		}

		public Vector3 forward { get { return new Vector3((float)Math.Sin(rotation.yaw), 0, (float)Math.Cos(rotation.yaw)); } }
		public Vector3 up { get { return new Vector3(0, 1, 0); } }
	}

	// A turn about the vertical axis only, in radians.
	public struct Quaternion {
		internal float yaw;
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return a + b * -1; }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }

		internal static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Angle(Vector3 a, Vector3 b) { return (float)(Math.Acos(Math.Clamp(Dot(a, b) / a.magnitude / b.magnitude, -1, 1)) * 180 / Math.PI); }
		public override string ToString() { return string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
	}

	// Colliders are spheres about their object's position.
	public class Collider : Component {
		public float radius = 0.5f;
		public bool isTrigger;
	}

	public class CharacterController : Collider {
		public Vector3 velocity;
		public float height = 2;
	}

	public class Rigidbody : Component {
		/// <summary>
		/// Does nothing in this stub; Unity pushes the body away from the blast point.
		/// </summary>
		public void AddExplosionForce(float force, Vector3 position, float radius) { }
	}

	public class Camera : Component {
		public static Camera main { get { return Engine.Active<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }
	}

	public class Animator : Component {
		/// <summary>
		/// These setters keep no parameters in this stub, unlike Unity's Animator.
		/// </summary>
		public void SetFloat(string name, float value) { }
		public void SetBool(string name, bool value) { }
		public void SetTrigger(string name) { }
	}

	public class ParticleSystem : Component {
		/// <summary>
		/// Play and Stop do nothing in this stub; Unity emits or halts particles.
		/// </summary>
		public void Play() { }
		public void Stop() { }
	}

	public class AudioSource : Component {
		public void PlayOneShot(AudioClip clip) {
			Engine.Log("sound " + clip.name);
		}
	}

	public class AudioClip : Object {
		public string name;

		public AudioClip(string name) {
			this.name = name;
		}
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public static class Physics {
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) {
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance);
		}

		// The nearest non-trigger sphere that the ray enters within maxDistance.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			// Triggers are always skipped here, unlike Unity, whose raycasts hit triggers by
			// default.
			hitInfo = new RaycastHit();
			foreach (Collider c in Engine.Active<Collider>()) {
				Vector3 o = c.transform.position - origin;
				float along = Vector3.Dot(o, direction);
				float t = along - (float)Math.Sqrt(c.radius * c.radius - Vector3.Dot(o, o) + along * along);
				if (!c.isTrigger && o.magnitude > c.radius && t >= 0 && t <= maxDistance) {
					maxDistance = t;
					hitInfo.transform = c.transform;
				}
			}
			return hitInfo.transform != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			// Triggers are left out here, unlike Unity, which includes them by default.
			return Engine.Active<Collider>().Where(c => !c.isTrigger && Vector3.Distance(position, c.transform.position) <= radius + c.radius).ToArray();
		}
	}

	public static class Mathf {
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int Range(int min, int max) { return random.Next(min, max); }

		public static Vector3 insideUnitSphere {
			get {
				Vector3 v;
				do v = new Vector3(Next(), Next(), Next()); while (v.magnitude > 1);
				return v;
			}
		}

		static float Next() { return (float)random.NextDouble() * 2 - 1; }
	}

	public static class Time {
		/// <summary>
		/// The step is fixed at 0.05 seconds for every frame, unlike Unity's measured frame time.
		/// </summary>
		public static float time, deltaTime = 0.05f;
	}

	// Buttons and keys by name, as the example reads them from its input.
	public static class Input {
		public static bool GetButton(string name) { return Engine.held.Contains(name); }
		public static bool GetButtonDown(string name) { return GetButton(name) && !Engine.last.Contains(name); }
		public static bool GetKey(KeyCode key) { return GetButton(key.ToString()); }
		public static bool GetKeyDown(KeyCode key) { return GetButtonDown(key.ToString()); }
		public static bool anyKeyDown { get { return Engine.held.Any(k => !Engine.last.Contains(k)); } }
	}

	public enum KeyCode { R, LeftShift }

	public enum SendMessageOptions { DontRequireReceiver }

	public static class Application {
		public static int loadedLevel;

		public static void LoadLevel(int index) {
			Engine.next = index;
		}
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) { }
	}
}

namespace UnityEngine.AI {
	// Walks straight at its destination; what it reports is as of its last step.
	public class NavMeshAgent : Component {
		public float speed, remainingDistance;
		public Vector3 destination, velocity;

		internal void Step() {
			Vector3 d = destination - transform.position;
			d.y = 0;
			float m = d.magnitude, s = Math.Min(speed * Time.deltaTime, m);
			velocity = m > 0 ? d * (s / m / Time.deltaTime) : d;
			if (m > 0) transform.rotation = new Quaternion { yaw = (float)Math.Atan2(d.x, d.z) };
			transform.position += velocity * Time.deltaTime;
			remainingDistance = m - s;
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		string shown;

		public string text {
			get { return shown; }
			set { if (value != shown) Engine.Log(name + ": " + value); shown = value; }
		}
	}

	public class InputField : Component {
		public static InputField selected;
		public string text = "";

		public void Select() {
			selected = this;
		}
	}
}

namespace UnityEngine.Events {
	public class UnityEvent {
		Action listeners;

		public void AddListener(Action call) { listeners += call; }
		public void Invoke() { if (listeners != null) listeners(); }
	}
}

namespace UnityStandardAssets.Characters.FirstPerson {
	using UnityEngine;

	// Walks the CharacterController by the held movement buttons, faster while LeftShift is held.
	public class FirstPersonController : MonoBehaviour {
		public float m_WalkSpeed = 5, m_RunSpeed = 10;

		void Update () {
			Vector3 f = transform.forward;
			CharacterController cc = GetComponent<CharacterController>();
			cc.velocity = (f * Axis("Vertical") + new Vector3(f.z, 0, -f.x) * Axis("Horizontal")) * (Input.GetKey(KeyCode.LeftShift) ? m_RunSpeed : m_WalkSpeed);
			transform.position += cc.velocity * Time.deltaTime;
		}

		static float Axis(string name) {
			return (Input.GetButton(name) ? 1 : 0) - (Input.GetButton("-" + name) ? 1 : 0);
		}
	}
}

namespace UnityStandardAssets.ImageEffects {
	public class VignetteAndChromaticAberration : UnityEngine.Component {
		public float intensity;
	}
}
