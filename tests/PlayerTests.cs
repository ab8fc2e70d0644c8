/*
 * Drives PlayerControl through setHorizontal, triggerJump, triggerShoot, toggleJetPack and Flip,
 * and checks the motion, animator parameters, sounds and spawned effects that follow. Most tests
 * place a trigger from SceneBuilder.Trigger or the Zone helper at or near the player, step the
 * scene, and read the player's state. Sounds are counted with Played, which matches one-shot clips
 * against the player's clip arrays. Flying tests build FlyingLevel1 with the flying player, whose
 * jet pack flame and sound are found as child components.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
	/// <summary>
	/// Builds a width-by-height trigger box centred at x, y, named and tagged by tag. Its layer is
	/// looked up by name and defaults to Default.
	/// </summary>
	static GameObject Zone(string tag, float x, float y, float width, float height, string layer = "Default")
	{
		GameObject zone = SceneBuilder.Make(tag, x, y, null, tag);
		zone.layer = LayerMask.NameToLayer(layer);
		BoxCollider2D box = zone.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = true;
		return zone;
	}

	[Fact]
	public void RunningPushesThePlayerUpToMaxSpeed()
	{
		PlayerControl player = Level();
		Engine.Step();
		player.setHorizontal(1);
		Engine.Run(1);
		// One second of input brings the horizontal speed to its cap of about 5.
		Assert.InRange(player.rigidbody2D.velocity.x, 4.9f, 5);
		Assert.Equal(1, player.GetComponent<Animator>().GetFloat("Speed"));

		float releasedAt = player.transform.position.x;
		player.setHorizontal(0);
		// After input stops, the player coasts 2 to 4 units within 1.5 seconds and comes to a full
		// stop, with Speed back at 0.
		Engine.Run(1.5f);
		Assert.Equal(0, player.GetComponent<Animator>().GetFloat("Speed"));
		Assert.Equal(0, player.rigidbody2D.velocity.x);
		Assert.InRange(player.transform.position.x - releasedAt, 2, 4);
	}

	[Fact]
	public void OnASlopeInputIsIgnoredAndThePlayerSlides()
	{
		PlayerControl player = Level();
		Zone("Slope", 0, 0, 4, 0.4f, "slope");
		Engine.Step();
		player.setHorizontal(1);
		// On a slope the slide starts between 0.4 and 0.6 seconds, and the right input never moves
		// the player off x 0.
		Engine.Run(0.4f);
		Assert.False(player.GetComponent<Animator>().GetBool("Slide"));
		Engine.Run(0.2f);
		Assert.True(player.GetComponent<Animator>().GetBool("Slide"));
		Assert.Equal(0, player.transform.position.x, 3);
	}

	[Fact]
	public void SlidingBackwardsDownTheFloorTurnsThePlayerAround()
	{
		PlayerControl player = Level(x: 50);
		player.transform.position = new Vector3(50, 10, 0);
		Zone("Ramp", 50, 9.2f, 4, 1, "floor");
		Engine.Step();
		// Moving left and down over a floor-layer zone turns a right-facing player within 0.06
		// seconds, shown by a localScale.x of -1.
		player.rigidbody2D.velocity = new Vector2(-3, -3);
		Engine.Run(0.06f);
		Assert.False(player.facingRight);
		Assert.Equal(-1, player.transform.localScale.x);
	}

	[Fact]
	public void JumpingNeedsTheFloorAndHappensOncePerContact()
	{
		PlayerControl player = Level();
		Engine.Step();
		// The first jump from the floor gives an upward speed of 7 to 8. The calls made in the air
		// after it play no further jump clip.
		player.triggerJump();
		Engine.Step();
		Assert.InRange(player.rigidbody2D.velocity.y, 7, 8);
		player.triggerJump();
		Engine.Run(0.2f);
		player.triggerJump();
		Assert.Equal(1, Played(player.jumpClips));
		Assert.True(player.GetComponent<Animator>().GetBool("Jump"));

		// After 2 seconds the player has landed, so the next call jumps again.
		Engine.Run(2);
		player.triggerJump();
		Assert.Equal(2, Played(player.jumpClips));
	}

	[Fact]
	public void TheJetPackHoldsTheRiseAtThreeWithFlameAndSoundInTheAir()
	{
		PlayerControl player = Level("FlyingLevel1", flying: true);
		ParticleEmitter flame = player.GetComponentInChildren<ParticleEmitter>();
		AudioSource sound = player.GetComponentInChildren<AudioSource>();
		Engine.Step();
		player.triggerJump();
		// In the flying level a jump sets the upward speed to exactly 3. The jet pack then holds
		// the climb, so the player is near y 3.3 after a second.
		Assert.Equal(3, player.rigidbody2D.velocity.y);
		player.toggleJetPack(true);
		Engine.Run(1);
		Assert.InRange(player.transform.position.y, 3.2f, 3.4f);
		Assert.True(flame.emit);
		Assert.True(sound.isPlaying);
		Assert.True(player.GetComponent<Animator>().GetBool("Flying"));

		// With the jet pack off, the player falls back to the floor at y 0.5 within 2 seconds, and
		// flame, sound and Flying all turn off.
		player.toggleJetPack(false);
		Engine.Run(2);
		Assert.Equal(0.5f, player.transform.position.y, 3);
		Assert.False(flame.emit);
		Assert.False(sound.isPlaying);
		Assert.False(player.GetComponent<Animator>().GetBool("Flying"));
	}

	[Fact]
	public void ShootingSendsARocketFromJustAheadUnderThePool()
	{
		PlayerControl player = Level();
		Transform pool = GameObject.Find("ObjectPool").transform;
		Engine.Step();
		player.triggerShoot();
		// Rockets are parented under ObjectPool and spawn at (0.3, 0.6), just ahead of a player at
		// x 0, moving at 10.
		Assert.Equal("Rocket(Clone)", pool.GetChild(0).name);
		Assert.Equal(new Vector3(0.3f, 0.6f, 0).ToString(), pool.GetChild(0).position.ToString());
		Assert.Equal(10, pool.GetChild(0).rigidbody2D.velocity.x);

		// Once flipped, the spawn point and speed mirror to x -0.3 and -10.
		player.Flip();
		player.triggerShoot();
		Assert.Equal(-0.3f, pool.GetChild(1).position.x, 3);
		Assert.Equal(-10, pool.GetChild(1).rigidbody2D.velocity.x);
		Assert.True(player.GetComponent<Animator>().GetBool("Shoot"));
	}

	[Fact]
	public void FlyingLevelsDropPoopInsteadAtMostEveryTwoSeconds()
	{
		PlayerControl player = Level("FlyingLevel1", flying: true);
		Engine.Step();
		// The second shot within two seconds is ignored. Poop adds nothing to the pool; instead it
		// attaches particles 0.5 behind the player.
		player.triggerShoot();
		player.triggerShoot();
		Assert.Equal(0, GameObject.Find("ObjectPool").transform.childCount);
		Assert.Equal(-0.5f, player.transform.Find("PoopParticles(Clone)").position.x, 3);
		// At 1.9 seconds a shot is still refused and the particles remain. By 2.1 seconds they are
		// gone, and the next shot plays a second clip.
		Engine.Run(1.9f);
		player.triggerShoot();
		Assert.Equal(1, Played(player.poopClips));
		Engine.Run(0.2f);
		Assert.Null(player.transform.Find("PoopParticles(Clone)"));
		player.triggerShoot();
		Assert.Equal(2, Played(player.poopClips));
	}

	[Fact]
	public void CoinsAndGemsAreCountedAndRemovedAndSpringsSound()
	{
		PlayerControl player = Level();
		SceneBuilder.Trigger("Coin", "smallCoin", 0.5f, 0.5f, 0.3f);
		SceneBuilder.Trigger("Coin", "smallCoin", 0, 1, 0.3f);
		SceneBuilder.Trigger("Gem", "blueGem", -0.5f, 0.5f, 0.3f);
		SceneBuilder.Trigger("Spring", "Spring", 0, 0.5f, 0.3f);
		// All four triggers overlap the player, so one step collects both coins and the gem. The
		// gem also plays a coin clip, giving 3, while the spring stays in the scene and plays its
		// own clip.
		Engine.Step();
		Assert.Equal(2, Camera.GetComponent<ScoreScript>().coins);
		Assert.Equal(1, Camera.GetComponent<ScoreScript>().blueGems);
		Assert.Null(GameObject.Find("Coin"));
		Assert.Null(GameObject.Find("Gem"));
		Assert.True(Shown("Spring"));
		Assert.Equal(3, Played(player.coinClips));
		Assert.Equal(1, Played(player.springClips));
	}

	[Fact]
	public void TouchingAnEnemyKillsAndThePauseWindowOpensFourAndAHalfSecondsLater()
	{
		PlayerControl player = Level();
		SceneBuilder.Trigger("Thing", "Enemy", 0.5f, 0.5f, 0.3f);
		// Two enemies touched in the same step still give one death clip.
		SceneBuilder.Trigger("OtherThing", "Enemy", -0.5f, 0.5f, 0.3f);
		Engine.Step();
		Assert.False(player.alive);
		Assert.True(player.GetComponent<Animator>().GetBool("Die"));
		Assert.Equal(1, Played(player.deathClips));
		Assert.NotNull(player.transform.Find("Blood(Clone)"));
		Assert.NotNull(player.transform.Find("DeathParticles(Clone)"));

		// Once dead, the player ignores input and stays at x 0. The pause window opens between 4.4
		// and 4.6 seconds later, with timeScale at 0.
		player.setHorizontal(1);
		Engine.Run(4.4f);
		Assert.Equal(0, player.transform.position.x, 3);
		Assert.False(Shown("WindowPausedPanel"));
		Engine.Run(0.2f);
		Assert.True(Shown("WindowPausedPanel"));
		Assert.Equal(0, Time.timeScale);
	}

	/// <summary>
	/// Each hazard is given by its name and tag, and each yields one death kind. Die sets the Die
	/// bool. DieElectricity sets its own bool and adds electricity particles. Burn plays the Die
	/// state without either bool and adds fire particles.
	/// </summary>
	[Theory]
	[InlineData("Spikes", "Spikes", "Die")]
	[InlineData("EnemyBarrel_Large", "Untagged", "Die")]
	[InlineData("spikeball1", "Untagged", "Die")]
	[InlineData("EnemyGhost", "Untagged", "Die")]
	[InlineData("Flame", "Fire", "Burn")]
	[InlineData("Shot", "Enemy_Rocket", "Burn")]
	[InlineData("Spark", "Electricity", "DieElectricity")]
	[InlineData("Enemy_AlienGroundCrawler", "Untagged", "DieElectricity")]
	[InlineData("EnemyAlien_TriPod", "Untagged", "DieElectricity")]
	[InlineData("Enemy_Alien_UFO", "Untagged", "DieElectricity")]
	[InlineData("EnemyAlien_Sweeper", "Untagged", "DieElectricity")]
	public void EachHazardKillsInItsOwnWay(string name, string tag, string death)
	{
		PlayerControl player = Level();
		SceneBuilder.Trigger(name, tag, 0, 1, 0.3f);
		Engine.Step();
		Animator anim = player.GetComponent<Animator>();
		Assert.False(player.alive);
		Assert.Equal(death == "Die", anim.GetBool("Die"));
		Assert.Equal(death == "DieElectricity", anim.GetBool("DieElectricity"));
		Assert.Equal(death == "Burn", anim.GetCurrentAnimatorStateInfo(0).IsName("Die"));
		Assert.Equal(death == "Burn", player.transform.Find("FireParticles(Clone)") != null);
		Assert.Equal(death == "DieElectricity", player.transform.Find("ElectricityParticles(Clone)") != null);
		// Only the enemy rocket is removed on contact; every other hazard stays in the scene.
		Assert.Equal(tag == "Enemy_Rocket", !Shown(name));
	}

	[Fact]
	public void AnElectrocutedFlyerLosesItsJetPack()
	{
		PlayerControl player = Level("FlyingLevel1", flying: true);
		Engine.Step();
		// Half a second of jet pack lifts the player, so the spark is placed at the player's
		// current height.
		player.toggleJetPack(true);
		Engine.Run(0.5f);
		SceneBuilder.Trigger("Spark", "Electricity", 0, player.transform.position.y, 0.3f);
		Engine.Step();
		Assert.False(player.GetComponentInChildren<ParticleEmitter>().emit);
		Assert.False(player.GetComponentInChildren<AudioSource>().isPlaying);
		Assert.False(player.GetComponent<Animator>().GetBool("Flying"));
	}

	[Fact]
	public void ALargeBarrelOrAFallingSpikeSquashesThePlayer()
	{
		PlayerControl player = Level();
		// A large barrel above the player squashes it to a y scale of 0.2 and lowers it to y 0.1.
		SceneBuilder.Trigger("EnemyBarrel_Large", "Untagged", 0, 1.2f, 0.5f);
		Engine.Step();
		Assert.Equal(0.2f, player.transform.localScale.y);
		Assert.Equal(0.1f, player.transform.position.y, 3);

		player = Level();
		// A spike level with the player kills without squashing. The third case gives the spike a
		// Rigidbody2D and places it above the player, and that spike squashes.
		SceneBuilder.Trigger("Spike", "Spikes", 0, 1, 0.3f);
		Engine.Step();
		Assert.False(player.alive);
		Assert.Equal(1, player.transform.localScale.y);

		player = Level();
		SceneBuilder.Trigger("Spike", "Spikes", 0, 1.2f, 0.3f).AddComponent<Rigidbody2D>();
		Engine.Step();
		Assert.Equal(0.2f, player.transform.localScale.y);
	}

	[Fact]
	public void EscalatorsPushWhileThePlayerIsInside()
	{
		PlayerControl player = Level();
		// Gravity is off, so only the escalators change the vertical speed. The up zone with right
		// input gives 2.2 to 2.5, the down zone with left input gives the negative, and outside
		// both zones the speed stays near 0.
		player.rigidbody2D.gravityScale = 0;
		Zone("Escalator_UP", 0, 0.5f, 8, 2);
		Zone("Escalator_DOWN", 10, 5, 8, 2);
		player.setHorizontal(1);
		Engine.Run(0.5f);
		Assert.InRange(player.rigidbody2D.velocity.y, 2.2f, 2.5f);

		player.setHorizontal(-1);
		player.transform.position = new Vector3(10, 5, 0);
		player.rigidbody2D.velocity = Vector2.zero;
		Engine.Run(0.5f);
		Assert.InRange(player.rigidbody2D.velocity.y, -2.5f, -2.2f);

		player.setHorizontal(0);
		player.transform.position = new Vector3(20, 5, 0);
		player.rigidbody2D.velocity = Vector2.zero;
		Engine.Run(0.5f);
		Assert.InRange(player.rigidbody2D.velocity.y, -0.1f, 0);
	}

	[Fact]
	public void APlatformEdgePushesThePlayerBackAtFive()
	{
		PlayerControl player = Level();
		// An edge just ahead pushes the player back at 5, so 0.2 seconds carry it to about x -1.
		SceneBuilder.Trigger("Edge", "Untagged", 0.5f, 0.5f, 0.2f).AddComponent<PlatformColision>();
		Engine.Step();
		Assert.Equal(-5, player.rigidbody2D.velocity.x);
		Engine.Run(0.2f);
		Assert.InRange(player.transform.position.x, -1, -0.9f);
	}
}
