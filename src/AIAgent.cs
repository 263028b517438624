/*
 * Drives an enemy through patrol, investigate and chase states on a NavMesh. Start launches FSM,
 * which repeatedly runs the coroutine named after the current state. Each state coroutine does one
 * short step and returns, so the loop picks up any state change made in between. Sight, footstep
 * hearing and the trigger handlers change the state, while the state coroutines mostly set speed
 * and destination. Coming within 1.5 units while chasing ends the game through GameManager.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

public enum State {
	Patrol,
	Investigate,
	Chase
}

public class AIAgent : MonoBehaviour {
	public Transform[] waypoints;
	public GameObject blood;
	public float patrolSpeed = 3;
	public float chaseSpeed = 3;
	public float fieldOfView = 110;
	public float detectionTime = 0.5f;
	public float waitBetweenWaypoints = 1;
	public float investigationWait = 5;

	Animator anim;
	NavMeshAgent agent;
	State state;
	int curWaypoint;
	bool playerInSphere;
	Transform player;
	float exposureTime;
	Vector3 lastPlayerPosition;
	float investigating;
	bool invAudio, chaseAudio;
	bool alive = true;

	void Start () {
		state = State.Patrol;
		agent = GetComponent<NavMeshAgent>();
		anim = GetComponent<Animator>();
		agent.speed = patrolSpeed;
		player = GameObject.FindGameObjectWithTag("Player").transform;
		// The upper bound is exclusive, so any waypoint can be the starting one; an empty
		// waypoints array throws later in Patrol.
		curWaypoint = Random.Range(0, waypoints.Length);
		
		StartCoroutine(FSM());
	}
	
	void Update () {
		if (alive) Sight();
		anim.SetFloat("Speed", agent.velocity.magnitude);
		// The Investigate coroutine sets no destination, so this steers the agent each frame
		// toward the position recorded when investigation began.
		if (state == State.Investigate) {
			agent.destination = lastPlayerPosition;
		}
		if (alive && Vector3.Distance(transform.localPosition, player.position) <= 1.5f && state == State.Chase) {
			alive = false;
			GameManager.Instance.GameOver();
		}
	}

	void Sight() {
		// The angle is compared against half the fieldOfView, so 110 allows up to 55 degrees either
		// side of forward.
		if (playerInSphere && Vector3.Angle(player.position - transform.localPosition, transform.forward) < fieldOfView / 2 && state != State.Chase) {
			//VIEW
			exposureTime += Time.deltaTime;
			// Sight must stay unbroken past detectionTime, because any frame out of view resets
			// exposure in the else branch. At 60 fps with 0.5 seconds, this takes about 31 frames.
			if (exposureTime > detectionTime) {
				if (state == State.Patrol) {
					//IF PATROLLING, START INVESTIGATING
					exposureTime = 0;
					state = State.Investigate;
					lastPlayerPosition = player.position;
				} else if (state == State.Investigate) {
					//IF INVESTIGATING, START CHASING
					state = State.Chase;
				}
			}
		} else {
			exposureTime = 0;
		}
	}

	IEnumerator FSM() {
		while (alive) {
			// StartCoroutine with a string looks up a coroutine by the enum member's name, so
			// every State member needs a method of the same name.
			yield return StartCoroutine(state.ToString());
		}
	}

	IEnumerator Patrol() {
		invAudio = false;
		chaseAudio = false;
		agent.speed = patrolSpeed;
		agent.destination = waypoints[curWaypoint].position;

		// Waits a frame so the agent has the new destination before remainingDistance is read.
		yield return null;
		if (agent.remainingDistance <= 1) {
			yield return new WaitForSeconds(waitBetweenWaypoints);
			// Wraps to index 0 after the last waypoint, so the route loops.
			if (curWaypoint == waypoints.Length - 1)
				curWaypoint = 0;
			else
				curWaypoint++;
		}
	}

	IEnumerator Investigate() {
		if (!invAudio) {
			AudioInstance.Instance.PlaySound(2);
			invAudio = true;
		}
		yield return null;
		// Each step adds one frame's deltaTime once the agent is within 1 unit of the target,
		// until the total reaches investigationWait.
		if (agent.remainingDistance <= 1) {
			investigating += Time.deltaTime;
			if (investigating >= investigationWait) {
				state = State.Patrol;
				investigating = 0;
			}
		}
	}

	IEnumerator Chase() {
		if (!chaseAudio) {
			AudioInstance.Instance.PlaySound(3);
			chaseAudio = true;
		}
		yield return null;
		agent.speed = chaseSpeed;
		agent.destination = player.position;
	}

	void OnTriggerEnter(Collider c) {
		if (c.gameObject.tag == "Player") playerInSphere = true;
	}

	void OnTriggerExit(Collider c) {
		if (c.gameObject.tag == "Player") playerInSphere = false;
	}

	/// <summary>
	/// Sent by StealthMotor to enemies inside the footstep radius. It only acts during Patrol, so
	/// footsteps never push an investigation into a chase.
	/// </summary>
	void HeardFootsteps() {
		if (state == State.Patrol) {
			//IF PATROLLING ONLY, HEAR FOOTSTEPS AND INVESTIGATE
			lastPlayerPosition = player.position;
			state = State.Investigate;
		}
	}

	/// <summary>
	/// Sent by PlayerWeapon's raycast. Clearing alive ends the FSM loop and stops the sight and
	/// catch checks in Update before the object is destroyed.
	/// </summary>
	void FuckingDie() {
		alive = false;
		AudioInstance.Instance.PlaySound(0);
		for (int i = 0; i < 50; i ++) {
			Instantiate(blood, transform.localPosition, transform.rotation);
		}
		Destroy(this.gameObject);
	}
}
