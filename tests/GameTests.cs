using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Plays the example's scenes frame by frame and reads what the engine stand-in prints.
public class GameTests {
	StringWriter output = new StringWriter();

	public GameTests() {
		Console.SetOut(output);
	}

	string Play(string input) {
		Example.Play(new StringReader(input));
		// The writer is never cleared, so each result holds everything printed since the test
		// began, including earlier Play calls.
		return output.ToString();
	}

	static Transform Player() {
		return GameObject.FindGameObjectWithTag("Player").transform;
	}

	[Fact]
	public void AnyKeyAtTheWarningLoadsTheMenu() {
		Example.Load(0);
		// Two frames are played: one with nothing held, then one with R newly held. The last line
		// printed must be the menu scene's load.
		Assert.EndsWith("scene 1\n", Play("\nR"));
	}

	[Fact]
	public void MenuShowsTheNameThenEachBackstoryLineThenLoadsTheLevel() {
		Example.Load(1);
		Assert.DoesNotContain("TOOK", Play("\nSubmit\n\nSubmit\n\nSubmit"));
		Assert.Matches("(?s)title2: YOUR NAME:\nBOB '(THE SHADOW|QUIET FEET|NO ALARMS)' COOLASS.*TOOK.*TAKES.*GET IT BACK.*scene 2", Play("\n'bob Submit\n\nSubmit\n\nSubmit\n\nSubmit"));
	}

	[Fact]
	public void FinaleShowsEachLineThenReturnsToTheWarning() {
		Example.Load(3);
		Assert.Matches("(?s)text: YOU GOT IT BACK.*text: NOBODY SAW YOU.*text: THE END.*scene 0", Play("\nSubmit\n\nSubmit"));
	}

	[Fact]
	public void McguffinCarriedBackToTheStartLoadsTheFinale() {
		Example.Load(2);
		// Walking at 5 units a second in 0.05-second frames moves the player 0.25 a frame along
		// +z. Twenty frames reach the McGuffin at z 5. Twenty-five back end at z -1.25, passing
		// the ending point at z 0, whose trigger fires within 0.5 + 0.5.
		Assert.Matches("(?s)sound pickup.*objective: OBJECTIVE: RETRIEVE.*show ending.*scene 3", Play("20 Vertical\n25 -Vertical"));
	}

	[Fact]
	public void GuardHearsChasesAndCatchesAWalkingPlayerAndRReloads() {
		Example.Load(2);
		Assert.Matches("(?s)sound chase.*show gameover.*hide gun.*scene 2", Play("32 Vertical\n40\nR"));
	}

	[Fact]
	public void GuardDoesNotHearACrouchedPlayer() {
		Example.Load(2);
		string printed = Play("\nCrouch\n80 Vertical\n40");
		// Reaching past z 9 puts the crouched player within 3 units of the guard standing at z 12.
		Assert.True(Player().position.z > 9);
		Assert.DoesNotContain("investigate", printed);
		Assert.DoesNotContain("chase", printed);
	}

	[Fact]
	public void RaisedGunKillsTheGuardAheadAndAnUnraisedOneDoesNotFire() {
		Example.Load(2);
		Assert.DoesNotContain("sound fire", Play("12 Vertical\nFire2 Fire1\n"));
		Assert.Matches("sound fire\n.*sound death", Play("7 Fire2\nFire2 Fire1\n3"));
		// Of the two guards placed as Enemy, exactly one must remain after the shot.
		Assert.Single(Engine.objects.Where(o => o.tag == "Enemy"));
	}

	[Fact]
	public void PatrollingGuardReachesEachWaypointInTurn() {
		Example.Load(2);
		Transform guard = Engine.objects.First(o => o.name == "patrol").transform;
		string reached = "";
		for (int i = 0; i < 200; i++) {
			Play("\n");
			// Beyond ±3.9 counts as being at the ±4 waypoint. Repeats are collapsed, so a length
			// of 3 needs at least three alternating arrivals, such as "LRL", within 200 frames (10
			// seconds).
			string end = guard.position.x < -3.9f ? "L" : guard.position.x > 3.9f ? "R" : "";
			if (!reached.EndsWith(end)) reached += end;
		}
		Assert.True(reached.Length >= 3, reached);
	}

	[Fact]
	public void GuardSeesOnlyWithinHalfItsFieldOfView() {
		Example.Load(2);
		Play("\n");
		// The guard at (0, 1, 12) starts facing +z. The player here is 90 degrees to its side,
		// while (4, 1, 16) below is 45 degrees off ahead, and both are within its 8-unit sight
		// sphere.
		Player().position = new Vector3(3, 1, 12);
		Assert.DoesNotMatch("investigate|chase", Play("40"));
		Player().position = new Vector3(4, 1, 16);
		Assert.Matches("investigate|chase", Play("40"));
	}

	[Fact]
	public void CrouchHeightEasesRatherThanSnaps() {
		Example.Load(2);
		Play("3\nCrouch\n");
		// After three frames with nothing held and one frame crouching, the height must lie
		// strictly between its start of 2 and a lower end, not at either.
		Assert.InRange(Player().GetComponent<CharacterController>().height, 0.3f, 1.9f);
	}
}
