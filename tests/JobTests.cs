/*
 * Plays each of the game's jobs end to end. Every test starts with Play.Level, which empties the
 * test prefs file, seeds the given saved keys and starts the engine. For any level but Splash it
 * also loads the level with one step, and it then clears the recorded sounds. The test then drives
 * the game with Play.Keys, holding the listed keys for a number of steps. Checks read the live
 * scene through Play.Find and Play.Count, the PlayerControl on "Player", PlayerPrefs, GUI.drawn
 * and the sound names in Engine.sounds. The engine, scene and prefs file are shared statics, so
 * tests run one at a time, and any object looked up before a reload must be found again after it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of ../shared/jobs.md, played on the example's levels.
/// </summary>
public class JobTests {

	/// <summary>
	/// Approximates the track's unit heading at horizontal position h from the two Levels.At points
	/// 0.5 apart at height 0, to compare with the model's forward vector.
	/// </summary>
	static Vector3 TrackDirection(float h) {
		return Vector3.Normalize(Levels.At(h + 0.5f, 0) - Levels.At(h, 0));
	}

	[Fact]
	public void Splash_CyclesItsFramesFadesAndLoadsTheMenu() {
		Play.Level("Splash");
		Play.Keys(1);
		// The fade alpha falls from 0.99 after one step to 0.40 after sixty, 0.59 over 59 steps or
		// 0.01 a step; the level is still Splash at step 310 and is MainMenu by step 330.
		Assert.Equal(new[] { "frame1", "A Robin Vale Game", "fade (alpha 0.99)" }, GUI.drawn);
		Play.Keys(59);
		Assert.Equal(new[] { "frame4", "A Robin Vale Game", "fade (alpha 0.40)" }, GUI.drawn);
		Play.Keys(250);
		Assert.Equal("Splash", Engine.levelName);
		Play.Keys(20);
		Assert.Equal("MainMenu", Engine.levelName);
	}

	[Fact]
	public void NewGame_ClearsEverySavedKeyAndLoadsLevel01_WhileTheRunnerWraps() {
		string[] keys = { "SavedCheckpoint", "SavedLevel", "HorizPos", "MaxHealth", "plushealthA", "plushealthGtemp" };
		// Keys and values alternate in the call, with ints, floats and strings each stored by
		// their own PlayerPrefs setter.
		Play.Level("MainMenu", keys[0], "checkpoint1", keys[1], "Level01", keys[2], 20f, keys[3], 5, keys[4], 1, keys[5], 1);
		Play.Keys(155);
		GameObject runner = Play.Find("runner");
		// After 155 menu steps the runner plays run at speed 2 and stands at x 9.5 to three
		// places, the point the test expects once it has wrapped.
		Assert.Equal(2, runner.animation["run"].speed);
		Assert.Equal(9.5f, runner.transform.position.x, 3);
		Play.Click("New Game");
		Assert.Equal("Level01", Engine.levelName);
		// Each key is read as a string with the default "gone", which the test takes to mean the
		// key was removed.
		Assert.All(keys, key => Assert.Equal("gone", PlayerPrefs.GetString(key, "gone")));
	}

	[Fact]
	public void ContinueGame_CopiesTheKeptPickupsAndStartsAtTheSave() {
		Play.Level("MainMenu", "SavedLevel", "Level01", "HorizPos", 20f, "VertPos", 0f, "MaxHealth", 5, "plushealthA", 1);
		Play.Click("Continue Game");
		Assert.Equal("Level01", Engine.levelName);
		// Continue copies the kept pickup flag to its temp key before play. One step later the
		// player stands at the saved 20, health and maxhealth both equal the saved 5, and the
		// pickup object is gone.
		Assert.Equal(1, PlayerPrefs.GetInt("plushealthAtemp"));
		Play.Keys(1);
		Assert.Equal(20, Play.Player.horizPos, 3);
		Assert.Equal(5, Play.Player.health);
		Assert.Equal(5, Play.Player.maxhealth);
		Assert.Null(Play.Find("plushealthA"));
	}

	[Fact]
	public void RunAndJump_MovesAlongTheTrackFacingTheWayAndLands() {
		Play.Level("Level01");
		Play.Keys(20, "right");
		PlayerControl player = Play.Player;
		// Twenty steps of held right leave horizPos between 2.6 and 2.7. The model must face along
		// the track there, and a dot product above 0.99 means within about 8 degrees.
		Assert.InRange(player.horizPos, 2.6f, 2.7f);
		GameObject model = Play.Find("skip07");
		Assert.True(Vector3.Dot(model.transform.forward, TrackDirection(2.6f)) > 0.99f);
		Assert.True(model.animation.IsPlaying("runH"));
		// Holding jump for 20 steps peaks between 2 and 2.2. On the next step without jump the
		// model plays fallH, and 30 steps later it has landed at vertPos 0 and idles.
		Assert.InRange(Play.Top(20), 2, 2.2f);
		Play.Keys(1);
		Assert.True(model.animation.IsPlaying("fallH"));
		Play.Keys(30);
		Assert.Equal(0, player.vertPos);
		Assert.True(model.animation.IsPlaying("idleH"));
	}

	[Fact]
	public void Shooting_FiresEveryFourthStepAtTheNozzleAndHurtsTheEnemy() {
		Play.Level("Level01", "HorizPos", 22f);
		Play.Keys(1, "fire", "up");
		Assert.True(Play.Find("skip07").animation.IsPlaying("idleU"));
		GameObject shot = Play.Find("shot(Clone)");
		Assert.True(Vector3.Distance(shot.transform.position, Levels.At(22, 1)) < 0.7f);
		Play.Keys(8, "fire");
		// Eight steps later the same shot object is more than 3 units from where it appeared.
		Assert.True(Vector3.Distance(shot.transform.position, Levels.At(22, 1)) > 3);
		Play.Keys(4, "fire");
		// Fire has now been held for 13 steps and gives four laser sounds, on steps 1, 5, 9 and
		// 13, so one every fourth step.
		Assert.Equal(4, Play.Sounds("laser"));
		Assert.Equal(1, Play.Find("enemy").GetComponent<VitalityScript>().health);
	}

	[Fact]
	public void Enemy_KilledByShots_LeavesCloudsAndADeathSoundThatGo() {
		Play.Level("Level01", "HorizPos", 22f);
		// Fires one step at a time until the enemy is gone, capped at 100 steps so the loop always
		// ends; if the cap is reached, the asserts below fail.
		for (int i = 0; i < 100 && Play.Find("enemy") != null; i++)
			Play.Keys(1, "fire");
		Assert.Equal(5, Play.Count("cloud(Clone)"));
		Assert.Equal(1, Play.Count("deathSound(Clone)"));
		GameObject plane = Play.Find("CloudPlane");
		Play.Keys(20);
		// Twenty steps after the kill the cloud plane's _Transy lies between 0.55 and 0.65, and
		// all five clouds are gone 45 steps after the kill.
		Assert.InRange(plane.renderer.material.GetFloat("_Transy"), 0.55f, 0.65f);
		Play.Keys(25);
		Assert.Equal(0, Play.Count("cloud(Clone)"));
		Play.Keys(355);
		// The death sound object outlives the clouds: it is still present 400 steps after the kill
		// and is gone on step 401.
		Assert.Equal(1, Play.Count("deathSound(Clone)"));
		Play.Keys(1);
		Assert.Equal(0, Play.Count("deathSound(Clone)"));
	}

	[Fact]
	public void Pogo_StompsTheBubbleWhichComesBackAfterItsDelay() {
		Play.Level("Level01", "HorizPos", 31f);
		Play.Keys(1);
		// After a settling step, jump is held for 6 steps and released for one, then held in
		// single steps until the bubble object is gone.
		Play.Keys(6, "jump");
		Play.Keys(1);
		for (int i = 0; i < 100 && Play.Find("bubble(Clone)") != null; i++)
			Play.Keys(1, "jump");
		Assert.Equal(1, Play.Sounds("pogoBubble"));
		Play.Keys(10, "jump");
		// Holding jump for ten more steps carries the player above height 4.
		Assert.True(Play.Player.vertPos > 4);
		Play.Keys(188);
		Assert.Null(Play.Find("bubble(Clone)"));
		Play.Keys(2);
		// The bubble is still absent 198 steps after the stomp loop ends and is back by step 200.
		Assert.NotNull(Play.Find("bubble(Clone)"));
	}

	[Fact]
	public void HurtAndDeath_CostHealthWithFlashingThenSpikesKillAndTheLevelReloads() {
		Play.Level("Level01", "HorizPos", 25.5f);
		Play.Keys(1);
		PlayerControl player = Play.Player;
		// Standing at 25.5 costs one health at once, from 3 to 2, and the icons show 2 full and 3
		// empty slots.
		Assert.Equal(2, player.health);
		Assert.Equal(2, Engine.objects.Count(go => go.name.StartsWith("healthIcon") && go.renderer.enabled));
		Assert.Equal(3, Engine.objects.Count(go => go.name.StartsWith("emptyIcon") && go.renderer.enabled));
		Renderer mesh = Play.Find("Skip").renderer;
		bool shown = mesh.enabled;
		Play.Keys(1);
		// The mesh renderer toggles from one step to the next while the player flashes, and the
		// hit has lifted the player off the ground.
		Assert.NotEqual(shown, mesh.enabled);
		Assert.True(player.vertPos > 0);
		// Reloading at 38.5 and holding right runs into spikes within 10 steps: the player object
		// is removed and leaves 20 clouds and one death sound.
		Play.Level("Level01", "HorizPos", 38.5f);
		Play.Keys(10, "right");
		Assert.Null(Play.Find("Player"));
		Assert.Equal(20, Play.Count("cloud(Clone)"));
		Assert.Equal(1, Play.Count("deathSound(Clone)"));
		Play.Keys(50);
		// Fifty steps later a new player stands at the saved HorizPos with health 3; Play.Player
		// looks it up again on each use.
		Assert.Equal(38.5f, Play.Player.horizPos);
		Assert.Equal(3, Play.Player.health);
	}

	[Fact]
	public void BoltTurret_FiresThroughItsPatternAndABoltHurtsThePlayer() {
		Play.Level("Level01", "HorizPos", 31f);
		Play.Keys(1);
		// One bolt is out after the first step; one bolt sound has played by step 40 and a second
		// plays on step 41.
		Assert.Equal(1, Play.Count("bolt(Clone)"));
		Play.Keys(39);
		Assert.Equal(1, Play.Sounds("bolt"));
		Play.Keys(1);
		Assert.Equal(2, Play.Sounds("bolt"));
		Play.Keys(5);
		// Five steps later a bolt has hit the player, taking health from 3 to 2, and only one bolt
		// object remains.
		Assert.Equal(2, Play.Player.health);
		Assert.Equal(1, Play.Count("bolt(Clone)"));
	}

	[Fact]
	public void Camera_TakesTheViewpointsAndBlendsTowardTheNearest() {
		Play.Level("Level01", "HorizPos", 13f);
		Play.Keys(5);
		CamScript cam = Play.Find("Main Camera").GetComponent<CamScript>();
		// Enumerating a transform yields its children, so Assert.Empty shows that neither
		// viewpoint has any.
		Assert.Equal(2, cam.camTargets.Count);
		Assert.Empty(Play.Find("viewpoint").transform);
		Assert.Empty(Play.Find("viewpoint2").transform);
		Vector3 player = Play.Find("Player").transform.position;
		float near = Vector3.Distance(player, Levels.At(8, 1)) - 10, far = Vector3.Distance(player, Levels.At(22, 1)) - 10;
		// Rebuilds the expected blend, weighting each offset by its viewpoint's distance minus 10.
		// With distances of 5 and 9 the weights are -5 and -1, giving (5·(0,-2,7) + 1·(0,-4,10)) /
		// 6, so the nearer viewpoint dominates.
		Vector3 offset = (new Vector3(0, -2, 7) * near + new Vector3(0, -4, 10) * far) / (near + far);
		Vector3 before = cam.transform.position;
		Play.Keys(1);
		// In one step the camera covers a tenth of the way to the player minus the blended offset.
		Vector3 expected = Vector3.Lerp(before, player - offset, 0.1f);
		Assert.True(Vector3.Distance(expected, cam.transform.position) < 0.001f);
		Play.Level("Level01", "HorizPos", 30f);
		Play.Keys(200);
		cam = Play.Find("Main Camera").GetComponent<CamScript>();
		// After 200 steps at 30 the camera sits at the player plus (0,4,-10), which is the
		// (0,-4,10) offset alone. The camera script is fetched again because the reload built a
		// new camera.
		Assert.True(Vector3.Distance(Play.Find("Player").transform.position + new Vector3(0, 4, -10), cam.transform.position) < 0.001f);
	}

	[Fact]
	public void Checkpoint_SavesTheLevelPositionAndHealthAndSpins() {
		Play.Level("Level01", "HorizPos", 9.5f);
		Play.Keys(40, "right");
		// Forty steps right from 9.5 reach the checkpoint, which saves the level, the player's
		// exact horizPos, maximum health 4 and the pickup flag.
		Assert.Equal("Level01", PlayerPrefs.GetString("SavedLevel"));
		Assert.Equal(Play.Player.horizPos, PlayerPrefs.GetFloat("HorizPos"));
		Assert.Equal(4, PlayerPrefs.GetInt("MaxHealth"));
		Assert.Equal(1, PlayerPrefs.GetInt("plushealthA"));
		Transform checkpoint = Play.Find("checkpoint").transform;
		float turn = checkpoint.eulerAngles.z;
		Play.Keys(1);
		// The checkpoint turns 5 degrees a step about z, and the modulo keeps the expected angle
		// below 360, so 358 becomes 3.
		Assert.Equal((turn + 5) % 360, checkpoint.eulerAngles.z, 2);
		Play.Player.TakeDamage("spikes", 1000);
		// A hit of 1000 spike damage kills outright; 52 steps later the player is back at the
		// saved position with the saved maximum 4 as health.
		Play.Keys(52);
		Assert.Equal(PlayerPrefs.GetFloat("HorizPos"), Play.Player.horizPos);
		Assert.Equal(4, Play.Player.health);
	}

	[Fact]
	public void Teleporter_SavesTheDestinationAndLoadsIt() {
		Play.Level("Level01", "HorizPos", 42.5f, "VertPos", 0f, "MaxHealth", 5);
		Play.Keys(3, "right");
		Assert.Equal("End", Engine.levelName);
		Assert.Equal("End", PlayerPrefs.GetString("SavedLevel"));
		Assert.Equal("none", PlayerPrefs.GetString("SavedCheckpoint"));
		// Reading HorizPos with a default of -1 shows the saved position was removed, while
		// MaxHealth 5 is kept.
		Assert.Equal(-1, PlayerPrefs.GetFloat("HorizPos", -1));
		Assert.Equal(5, PlayerPrefs.GetInt("MaxHealth"));
	}

	[Fact]
	public void HealthPickups_RefillWithASoundOnlyWhenHurtAndRaiseTheMaximum() {
		Play.Level("Level01", "HorizPos", 9f);
		Play.Keys(1);
		// At full health the refill at 9 plays no sound; after health is dropped to 1, the next
		// step refills it to 3 and plays one refill sound.
		Assert.Equal(0, Play.Sounds("refill"));
		Play.Player.health = 1;
		Play.Keys(1);
		Assert.Equal(3, Play.Player.health);
		Assert.Equal(1, Play.Sounds("refill"));
		Play.Keys(12, "right");
		Assert.Null(Play.Find("plushealthA"));
		Assert.Equal(4, Play.Player.maxhealth);
		Assert.Equal(4, Play.Player.health);
		// Twelve steps right take the plushealthA pickup: the object goes, maximum and current
		// health both become 4, and the temporary flag is set.
		Assert.Equal(1, PlayerPrefs.GetInt("plushealthAtemp"));
	}

	[Fact]
	public void Sign_ShowsItsPromptAndFreezesThePlayerWhileRead() {
		Play.Level("Level01", "HorizPos", 3f);
		Play.Keys(1);
		Assert.True(Play.Find("signPrompt").renderer.enabled);
		Play.Keys(5, "down");
		// Holding down for 5 steps at the sign freezes the player and shows the window; after one
		// step without keys, a new press of down unfreezes the player.
		Assert.True(Play.Player.isFrozen);
		Assert.True(Play.Find("signWindow").renderer.enabled);
		Play.Keys(1);
		Play.Keys(1, "down");
		Assert.False(Play.Player.isFrozen);
	}

	[Fact]
	public void EndScreen_ShowsTheEndingAndReturnsToTheTitle() {
		Play.Level("End");
		Play.Keys(1);
		Assert.Contains("Props, you escaped the underworld!", GUI.drawn);
		Play.Click("return to title");
		Assert.Equal("MainMenu", Engine.levelName);
	}

	[Fact]
	public void HairRibbon_SwingsWithoutStretchingPastItsRestLengths() {
		Play.Level("Level01");
		Transform[] bones = new[] { "hair", "hair1", "hair2", "hair3" }.Select(n => Play.Find(n).transform).ToArray();
		// Rest lengths are the distances between neighbouring bones in the loaded pose, and no
		// link may exceed its rest length by more than 0.001 on any step.
		float[] rest = Enumerable.Range(1, 3).Select(i => Vector3.Distance(bones[i].position, bones[i - 1].position)).ToArray();
		Vector3 tip = bones[3].position;
		for (int step = 0; step < 40; step++) {
			Play.Keys(1);
			for (int i = 1; i < 4; i++)
				Assert.True(Vector3.Distance(bones[i].position, bones[i - 1].position) <= rest[i - 1] + 0.001f);
		}
		// The tip must also drop by more than 0.2 over the 40 steps, so the ribbon has actually
		// swung.
		Assert.True(bones[3].position.y < tip.y - 0.2f);
	}

	[Fact]
	public void UVscroll_MovesTheUVsEachStep() {
		Play.Level("Level01");
		Play.Keys(10);
		Assert.Equal(1.1f, Play.Find("water").GetComponent<MeshFilter>().mesh.uv[1].x, 4);
	}

	[Fact]
	public void FlipNormals_TurnsTheNormalsAround() {
		Play.Level("Level01");
		Play.Keys(1);
		Assert.All(Play.Find("water").GetComponent<MeshFilter>().mesh.normals, n => Assert.Equal(-1, n.y));
	}

	[Fact]
	public void HideMe_HidesTheMarker() {
		Play.Level("Level01");
		Play.Keys(1);
		Assert.False(Play.Find("marker").renderer.enabled);
	}

	[Fact]
	public void OffsetAnimation_StartsAtARandomPhaseAtTheGivenSpeed() {
		Play.Level("Level01");
		// The speed is changed before the first step runs the script; the random phase must fall
		// strictly between 0.01 and 0.99 of the clip.
		Play.Find("bird").GetComponent<OffsetAnimation>().animSpeed = 3;
		Play.Keys(1);
		AnimationState flap = Play.Find("bird").animation["flap"];
		Assert.InRange(flap.normalizedTime, 0.01f, 0.99f);
		Assert.Equal(3, flap.speed);
	}

	[Fact]
	public void RotScript_TurnsByItsVectorEachStep() {
		Play.Level("Level01");
		Play.Keys(6);
		// Six steps reach 30 degrees about y, so the spinner turns 5 degrees a step.
		Assert.Equal(30, Play.Find("spinner").transform.eulerAngles.y, 2);
	}

	[Fact]
	public void SelfDestruct_RemovesTheObjectAfter150Steps() {
		Play.Level("Level01");
		Play.Keys(149);
		Assert.NotNull(Play.Find("spark"));
		Play.Keys(1);
		Assert.Null(Play.Find("spark"));
	}

	[Fact]
	public void PathControl_ConvertsBetweenWorldPointsAndTrackCoordinates() {
		Play.Level("Level01");
		Play.Keys(1);
		PathControl path = Play.Find("PathRoot").GetComponent<PathControl>();
		// A point 1.5 up at horizontal 20, pushed about one unit sideways by (0.21, 0, 0.98), must
		// map back to horizontal 20 and height 1.5 through both lookups, with the third component
		// exactly 1.
		Assert.Equal(46.884f, path.totalLength, 2);
		Assert.True(Vector3.Distance(path.GetPointFromHoriz(20), Levels.At(20, 0)) < 0.001f);
		Vector3 point = Levels.At(20, 1.5f) + new Vector3(0.21f, 0, 0.98f);
		foreach (Vector3 found in new[] { path.GetHorizFromPoint(point), path.OldGetHorizFromPoint(point) }) {
			Assert.Equal(20, found.x, 2);
			Assert.Equal(1.5f, found.y, 3);
			Assert.Equal(1, found.z);
		}
	}

	[Fact]
	public void PlayerPlacement_SetsTrackCoordinatesAndSnapsBackOntoTheTrack() {
		Play.Level("Level01");
		Play.Keys(1);
		PlayerControl player = Play.Player;
		// setPos reads x as the horizontal position and y as the height, and puts the player on
		// the track point Levels.At(10, 2).
		player.setPos(new Vector3(10, 2, 0));
		Assert.Equal(10, player.horizPos);
		Assert.True(Vector3.Distance(player.transform.position, Levels.At(10, 2)) < 0.001f);
		player.transform.position = Levels.At(12, 0.5f) + new Vector3(-0.21f, 0, 0.98f);
		// The transform is pushed about one unit off the track at horizontal 12; realSetPos must
		// recover 12 and 0.5 from the world position and snap the player back onto the track
		// there.
		player.realSetPos(Vector3.up);
		Assert.Equal(12, player.horizPos, 2);
		Assert.Equal(0.5f, player.vertPos, 3);
		Assert.True(Vector3.Distance(player.transform.position, Levels.At(player.horizPos, 0.5f)) < 0.001f);
	}
}
