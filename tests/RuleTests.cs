/*
 * Checks the edge rules the jobs depend on: the track's start, walls and ceiling, how long shots
 * and bolts live, the enemy's patrol and charge, pogo bounces and stomps, flashing after a hit,
 * the hidden Continue button and pickups that return after an early death. Most tests play the
 * game as the job tests do. A few add level geometry through Levels, or reach private player
 * fields and methods through Play.Get, Play.Set and Play.Call to set up cases that are hard to
 * reach by playing.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests {

	[Fact]
	public void TheTrackStartAWallAndACeilingStopThePlayer() {
		Play.Level("Level01");
		Play.Keys(10, "left");
		// Holding left at the start cannot go below 0, and 80 steps right stop between 6 and 6.8
		// against a wall.
		Assert.Equal(0, Play.Player.horizPos);
		Play.Keys(80, "right");
		Assert.InRange(Play.Player.horizPos, 6, 6.8f);
		Play.Level("Level01", "HorizPos", 20f);
		Play.Keys(1);
		// At 20 a jump tops out between 1 and 1.3, well below the 2 to 2.2 of an open jump, so a
		// ceiling is there.
		Assert.InRange(Play.Top(20), 1, 1.3f);
	}

	[Fact]
	public void AShotDiesAtTheTrackStartOrAfterThirtySteps() {
		Play.Level("Level01", "HorizPos", 3f);
		Play.Keys(3, "left");
		Play.Keys(20);
		Play.Keys(1, "fire");
		Assert.NotNull(Play.Find("shot(Clone)"));
		Play.Keys(10);
		// A shot fired leftward near the start is gone within 10 steps; a shot fired at 29 is
		// still there 29 steps later and goes on the 30th.
		Assert.Null(Play.Find("shot(Clone)"));
		Play.Level("Level01", "HorizPos", 29f);
		Play.Keys(1, "fire");
		Play.Keys(29);
		Assert.NotNull(Play.Find("shot(Clone)"));
		Play.Keys(1);
		Assert.Null(Play.Find("shot(Clone)"));
	}

	[Fact]
	public void TheEnemyWaitsAtItsLimitsAndChargesAPlayerInRange() {
		Play.Level("Level01");
		Vector3 start = Levels.At(26, 0), way = Vector3.Normalize(Levels.At(27, 0) - start);
		// Measures the enemy's distance along the track heading from 26 toward 27; calling
		// Play.Find inside the lambda finds the enemy of whichever level is loaded.
		Func<float> along = () => Vector3.Dot(Play.Find("enemy").transform.position - start, way);
		Play.Keys(20);
		Assert.Equal(0, along(), 4);
		Play.Keys(50);
		Assert.Equal(1, along(), 2);
		Play.Keys(60);
		float limit = along();
		Assert.InRange(limit, 2, 2.05f);
		Play.Keys(60);
		// The enemy stays at 0 for 20 steps, reaches 1 by step 70 and its limit of 2 to 2.05 by
		// step 130, holds there through step 190 and is heading back by step 230.
		Assert.Equal(limit, along(), 4);
		Play.Keys(40);
		Assert.True(along() < limit - 0.2f);
		Play.Level("Level01", "HorizPos", 27.5f);
		Play.Keys(30);
		// With the player at 27.5 the enemy is at 0.4 after 30 steps, and its pig model runs at
		// speed 2.
		Assert.Equal(0.4f, along(), 2);
		Assert.Equal(2, Play.Find("pigA").animation["run"].speed);
	}

	static void Block(float at) {
		// Places a block at track position at, passing a box of size (0.4, 1.5, 6) whose centre
		// (0, 0.75, 0) sits half its height up.
		Levels.Box(Levels.Make("block", Levels.At(at, 0), null), 8, new Vector3(0, 0.75f, 0), new Vector3(0.4f, 1.5f, 6), false);
	}

	[Fact]
	public void Layer8GroundWithoutHealthBouncesAPogoAndStopsShots_TheWallWearsDown() {
		Play.Level("Level01", "HorizPos", 3f, "VertPos", 2.5f);
		Block(3);
		Play.Keys(30);
		Play.Keys(2, "jump");
		Play.Keys(1);
		Play.Keys(40, "jump");
		// Dropped from 2.5 onto the block at 3, two held jump steps, a release and a long hold
		// give exactly one pogo sound.
		Assert.Equal(1, Play.Sounds("pogo"));
		Play.Level("Level01", "HorizPos", 1f);
		Block(3);
		Play.Keys(20, "fire");
		Play.Keys(10);
		// Shots fired from 1 toward the block at 3 are all gone 10 steps after firing stops.
		Assert.Equal(0, Play.Count("shot(Clone)"));

		Play.Level("Level01", "HorizPos", 7f, "VertPos", 2.5f);
		Play.Keys(30);
		// Landing at height 1.5 shows the wall's top; one pogo bounce on it leaves its health at
		// 5.
		Assert.Equal(1.5f, Play.Player.vertPos, 3);
		Play.Keys(2, "jump");
		Play.Keys(1);
		Play.Keys(40, "jump");
		VitalityScript wall = Play.Find("wall").GetComponent<VitalityScript>();
		Assert.Equal(1, Play.Sounds("pogo"));
		Assert.Equal(5, wall.health);
		Play.Level("Level01", "HorizPos", 4f);
		Play.Keys(20, "fire");
		Play.Keys(10);
		wall = Play.Find("wall").GetComponent<VitalityScript>();
		// Twenty fire steps give 5 laser sounds, on steps 1, 5, 9, 13 and 17. The wall is looked
		// up again because the reload built a new one.
		Assert.Equal(5, Play.Sounds("laser"));
		Assert.Equal(5, wall.health);
	}

	[Fact]
	public void APogoFallOntoAnEnemyIsAStompWhileARisingOneHurts() {
		Play.Level("Level01", "HorizPos", 26.2f, "VertPos", 3f);
		Play.Keys(1);
		Play.Keys(25, "jump");
		// A pogo fall from height 3 onto the enemy at 26.2 removes the enemy, keeps health at 3
		// and plays pogo.
		Assert.Null(Play.Find("enemy"));
		Assert.Equal(3, Play.Player.health);
		Assert.Contains("pogo", Engine.sounds);
		Play.Level("Level01", "HorizPos", 20f);
		Play.Keys(1);
		PlayerControl player = Play.Player;
		Collider pig = Play.Find("enemy").GetComponent<Collider>();
		Play.Set(player, "isPogo", true);
		Play.Set(player, "yMove", -0.1f);
		// Calls the trigger handler directly on the enemy's collider with the pogo flag forced on:
		// falling with yMove -0.1 costs nothing, and rising with 0.1 costs one health.
		Play.Call(player, "OnTriggerStay", pig);
		Assert.Equal(3, player.health);
		Play.Set(player, "yMove", 0.1f);
		Play.Call(player, "OnTriggerStay", pig);
		Assert.Equal(2, player.health);
	}

	[Fact]
	public void APogoBounceKeeps85PercentOfTheFallAndAtLeast009() {
		foreach (float height in new[] { 2f, 0.3f }) {
			Play.Level("Level01", "HorizPos", 2f, "VertPos", height);
			Play.Keys(1);
			float fall = 0, bounce;
			// Steps while yMove is not positive and the player is above the ground, keeping the
			// last such yMove in fall; the loop stops on the bounce, when yMove turns positive.
			while ((bounce = (float)Play.Get(Play.Player, "yMove")) <= 0 && Play.Player.vertPos > 0) {
				fall = bounce;
				Play.Keys(1, "jump");
			}
			// From a last yMove of -0.2 the bounce is 0.85 × 0.21 = 0.1785. From -0.05 it would be
			// 0.051, which is raised to the 0.09 floor.
			Assert.Equal(Math.Max(0.85f * (0.01f - fall), 0.09f), bounce, 4);
		}
	}

	[Fact]
	public void FlashingSparesThePlayerFromBoltsButNotFromSpikes() {
		Play.Level("Level01", "HorizPos", 38.6f);
		Play.Keys(1);
		PlayerControl player = Play.Player;
		player.TakeDamage("bolt", 1);
		player.TakeDamage("bolt", 1);
		// Two bolt hits in a row cost only one health, 3 to 2, because the second lands while the
		// player flashes; spikes 5 steps right still kill.
		Assert.Equal(2, player.health);
		Play.Keys(5, "right");
		Assert.Null(Play.Find("Player"));
	}

	[Fact]
	public void ContinueIsHiddenWithNoSave() {
		Play.Level("MainMenu");
		Play.Click("Continue Game");
		// With no saved level the Continue button is not drawn, and clicking its text changes
		// nothing.
		Assert.DoesNotContain("[Continue Game]", GUI.drawn);
		Play.Keys(1);
		Assert.Equal("MainMenu", Engine.levelName);
	}

	[Fact]
	public void APickupComesBackAfterADeathBeforeACheckpointButNotAfterOne() {
		Play.Level("Level01", "HorizPos", 11f);
		Play.Keys(1);
		Assert.Equal(4, Play.Player.maxhealth);
		// Removing the saved position leaves no checkpoint save, so after the death the pickup is
		// back, maximum health is 3 and the temporary flag is 0.
		PlayerPrefs.DeleteKey("HorizPos");
		Play.Player.TakeDamage("spikes", 1000);
		Play.Keys(52);
		Assert.NotNull(Play.Find("plushealthA"));
		Assert.Equal(3, Play.Player.maxhealth);
		Assert.Equal(0, PlayerPrefs.GetInt("plushealthAtemp"));
		Play.Level("Level01", "HorizPos", 11f);
		// This time 30 steps right pass the checkpoint, so after dying the pickup stays taken and
		// maximum health stays 4.
		Play.Keys(30, "right");
		Play.Player.TakeDamage("spikes", 1000);
		Play.Keys(52);
		Assert.Null(Play.Find("plushealthA"));
		Assert.Equal(4, Play.Player.maxhealth);
	}

	[Fact]
	public void ABoltVanishesAfterItsLife() {
		Play.Level("Level01");
		Play.Keys(60);
		// Two bolts exist at step 60, and one has gone by step 61.
		Assert.Equal(2, Play.Count("bolt(Clone)"));
		Play.Keys(1);
		Assert.Equal(1, Play.Count("bolt(Clone)"));
	}
}
