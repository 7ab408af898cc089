using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

// The engine's state is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GoatTests
{
	private GoatController goat { get { return GoatController.SharedController(); } }
	private GameController game { get { return GameController.SharedController(); } }
	private SoundManager sound { get { return SoundManager.SharedController(); } }

	/// <summary>
	/// Polls every 0.02 s for at most 500 steps, which is 10 s of game time. It returns quietly on
	/// timeout, so the next assertion reports the failure.
	/// </summary>
	private static void Until(Func<bool> done)
	{
		for (int i = 0; i < 500 && !done(); i++) EngineLoop.Wait(0.02f);
	}

	[Fact]
	public void WakesAndIdles()
	{
		Scene.Load("GamePlayScene2");
		Assert.All(goat.effects, e => Assert.False(e.activeSelf));
		Assert.False(goat.ragdoll.activeSelf);
		// Every placeholder clip lasts 1 s, so one a second starts.
		List<string> clips = new List<string>();
		// Wait runs after each sample, so the samples are taken at 0, 1 … 29 s.
		for (int i = 0; i < 30; i++, EngineLoop.Wait(1)) {
			clips.Add(new[] { "clip1", "clip9", "clip10" }.Single(goat.model.animation.IsPlaying));
		}
		Assert.Contains("clip10", clips);
		// Each clip10 must be followed by clip9 in the next sample, and each clip9 by clip1.
		for (int i = 0; i + 1 < clips.Count; i++) {
			if (clips[i] == "clip10") Assert.Equal("clip9", clips[i + 1]);
			if (clips[i] == "clip9") Assert.Equal("clip1", clips[i + 1]);
		}
	}

	[Fact]
	public void RunsWalksAndIdles()
	{
		Scene.Load("GamePlayScene2");
		goat.Run(new Vector2(0, 5));
		Assert.Equal(GoatController.GoatState.kGoatStateRunning, goat.State);
		Assert.True(goat.model.animation.IsPlaying("clip2"));
		Assert.True(sound.audio.isPlaying);
		Assert.Equal(sound.goatMoveSound, sound.audio.clip);
		EngineLoop.Wait(1);
		// The precision argument rounds both values to 3 decimals before comparing them.
		Assert.Equal(55, goat.transform.position.z, 3);
		goat.Walk(new Vector2(90, 2));
		Assert.Equal(GoatController.GoatState.kGoatStateWalking, goat.State);
		Assert.True(goat.model.animation.IsPlaying("clip8"));
		EngineLoop.Wait(1);
		// Walking with x = 90 leaves the goat facing +x after 1 s.
		Assert.Equal(1, goat.transform.TransformDirection(Vector3.forward).x, 3);
		goat.BecomeIdle();
		Assert.False(sound.audio.isPlaying);
	}

	[Fact]
	public void JumpsAndLands()
	{
		Scene.Load("GamePlayScene2");
		goat.Jump();
		// The jump turns from rising to falling between 0.48 s and 0.50 s.
		EngineLoop.Wait(0.48f);
		Assert.Equal(GoatController.GoatState.kGoatStateJumpingUp, goat.State);
		Assert.True(goat.transform.position.y > 1);
		EngineLoop.Wait(0.02f);
		Assert.Equal(GoatController.GoatState.kGoatStateJumpingDown, goat.State);
		Until(() => goat.State != GoatController.GoatState.kGoatStateJumpingDown);
		Assert.Equal(GoatController.GoatState.kGoatStateIdle, goat.State);
		Assert.True(goat.transform.position.y < 0.3f);
	}

	[Theory]
	[InlineData("GamePlayScene2", 152)]
	[InlineData("Farm", 197)]
	public void BoundsHoldTheGoat(string level, float zUpLimit)
	{
		Scene.Load(level);
		goat.Run(new Vector2(0, 50));
		EngineLoop.Wait(4);
		// The comparison is exact, so the goat must be held at exactly the level's z limit.
		Assert.Equal(zUpLimit, goat.transform.position.z);
	}

	[Fact]
	public void GasStationBlowsOnce()
	{
		Scene.Load("GamePlayScene2");
		GameObject near = Scene.PutObject("Crate", false, 10), person = Scene.PutObject("Audience", true, 20);
		GameObject far = Scene.PutObject("Barrel", false, 60), station = Scene.Put("GasStation", 3);
		station.tag = "GasStationTag";
		GameObject explosion = game.explosionEffect;
		goat.Run(new Vector2(0, 5));
		Until(() => explosion.activeSelf);
		Assert.Equal(goat.transform, explosion.transform.parent);
		Assert.Equal(goat.transform.position, explosion.transform.position);
		// The explosion sound follows the effect by 1 s: it is absent at 0.96 s and present at
		// 1.00 s.
		EngineLoop.Wait(0.96f);
		Assert.DoesNotContain(sound.explosionSound, sound.audio.played);
		EngineLoop.Wait(0.04f);
		Assert.Contains(sound.explosionSound, sound.audio.played);
		Assert.True(near.rigidbody.velocity.z > 0);
		Assert.True(person.rigidbody.velocity.z > 0);
		Assert.Equal(Vector3.zero, far.rigidbody.velocity);
		// Running past the spent station again must not set off a second explosion.
		goat.BecomeIdle();
		EngineLoop.Wait(0.1f);
		goat.Run(new Vector2(0, 5));
		EngineLoop.Wait(2);
		Assert.Single(sound.audio.played, sound.explosionSound);
	}

	[Fact]
	public void ExplodesUpThenDown()
	{
		Scene.Load("GamePlayScene2");
		goat.Explode();
		// The rise ends between 1.48 s and 1.50 s, just as the jump's does at 0.5 s.
		EngineLoop.Wait(1.48f);
		Assert.Equal(GoatController.GoatState.kGoatStateExploding, goat.State);
		Assert.True(goat.transform.position.y > 5);
		EngineLoop.Wait(0.02f);
		Assert.Equal(GoatController.GoatState.kGoatStateExplodingDown, goat.State);
		EngineLoop.Wait(3);
		Assert.True(goat.transform.position.y < 0.1f);
	}

	[Fact]
	public void DiesIntoASteerableRagdoll()
	{
		Scene.Load("GamePlayScene2");
		goat.gameObject.SendMessage("Die");
		EngineLoop.Wait(0.5f);
		Assert.True(goat.ragdoll.activeSelf);
		Assert.False(goat.model.activeSelf);
		Assert.False(goat.shadow.activeSelf);
		Transform back = goat.ragdollBack.transform, camera = Camera.main.transform;
		// While the ragdoll is steered, the camera must keep this z distance to it.
		float distance = back.position.z - camera.position.z;
		goat.Run(new Vector2(40, 10));
		EngineLoop.Wait(1);
		Assert.Equal(40, back.position.z, 1);
		Assert.Equal(distance, back.position.z - camera.position.z, 3);
	}

	[Fact]
	public void DeadGoatInTheAirDropsItsRagdoll()
	{
		Scene.Load("GamePlayScene2");
		// The goat is in the air when it dies, so within 0.1 s its ragdoll must fall more than
		// 0.5.
		goat.transform.position = new Vector3(100, 5, 50);
		goat.gameObject.SendMessage("Die");
		float y = goat.ragdollBack.transform.position.y;
		EngineLoop.Wait(0.1f);
		Assert.True(goat.ragdollBack.transform.position.y < y - 0.5f);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void HitsATreeAndGetsBackToNormal(bool usingControls)
	{
		Scene.Load("GamePlayScene2");
		game.isUsingControls = usingControls;
		Scene.PutObject("Tree", false, 3);
		goat.Run(new Vector2(0, 5));
		Until(() => game.score > 0);
		// A tree is worth 10 points.
		Assert.Equal(10, game.score);
		Assert.Equal("Tree", game.lastObjectName);
		Assert.Contains(sound.treeSound, sound.audio.played);
		Assert.True(goat.effects[0].activeSelf);
		Assert.True(goat.model.animation.IsPlaying("clip7"));
		Assert.Equal(GoatController.GoatState.kGoatStateAttack, goat.State);
		float z = goat.transform.position.z;
		EngineLoop.Wait(1);
		// With controls the goat runs again after the attack; without them it idles and the move
		// sound stops.
		if (usingControls) {
			Assert.Equal(GoatController.GoatState.kGoatStateRunning, goat.State);
		} else {
			Assert.Equal(GoatController.GoatState.kGoatStateIdle, goat.State);
			Assert.False(sound.audio.isPlaying);
			Assert.True(goat.model.animation.IsPlaying("clip1") || goat.model.animation.IsPlaying("clip10"));
		}
		Assert.True(goat.effects[0].activeSelf);
		// The hit effect outlasts 1 s and is gone by 1.5 s.
		EngineLoop.Wait(0.5f);
		Assert.False(goat.effects[0].activeSelf);
		// In both cases the goat has not moved since the hit.
		Assert.Equal(z, goat.transform.position.z);
	}

	[Fact]
	public void HitRules()
	{
		Scene.Load("GamePlayScene2");
		// Both chains know a car: the second gives the score and the effect.
		goat.Hit("Car");
		Assert.Equal(10, game.score);
		Assert.True(goat.effects[3].activeSelf);
		goat.Hit("Pumpkin");
		// A pumpkin adds 2.
		Assert.Equal(12, game.score);
		Assert.True(goat.effects[2].activeSelf);
		Assert.Contains(sound.pumpkinClip, sound.audio.played);
		// An unknown name scores nothing and clears the last object name.
		goat.Hit("Nothing");
		Assert.Equal(12, game.score);
		Assert.Equal("", game.lastObjectName);
		// An exploding goat scores nothing for hits.
		goat.Explode();
		goat.Hit("Tree");
		Assert.Equal(12, game.score);

		// Loading the level again resets the score to 0, and a dead goat's hits score nothing.
		Scene.Load("GamePlayScene2");
		goat.gameObject.SendMessage("Die");
		EngineLoop.Wait(0.1f);
		goat.Hit("Tree");
		Assert.Equal(0, game.score);
	}
}
