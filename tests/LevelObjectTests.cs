/*
 * Exercises five level objects: the flame trap, the rolling barrel, lava with its sound zone, the
 * portal and the following camera. Each test builds the common level with Level() and adds the
 * object under test. It then advances the clock with Engine.Run or Engine.Step and asserts on the
 * components it holds. FlameTrap builds a trap with its particle system, audio and a child trigger
 * tagged Fire, so one helper serves for a trap near the player and one far away.
 */
using UnityEngine;
using Xunit;

public class LevelObjectTests : SceneTest
{
	/// <summary>
	/// The timings set here drive the asserted cycle. With startWait 0.5, the first burn starts
	/// between 0.4 and 0.6 seconds. It is over by 2.1 seconds and back by 3.1 seconds.
	/// </summary>
	static FlameScript FlameTrap(float x)
	{
		GameObject trap = SceneBuilder.Make("FlameTrap", x, 0.5f);
		trap.AddComponent<ParticleSystem>();
		trap.AddComponent<AudioSource>().clip = SceneBuilder.Clip(5);
		// The flame is a child trigger, so GetComponentInChildren finds its collider. Its Fire tag
		// is the one the player hazard tests pair with the Burn death.
		GameObject flame = SceneBuilder.Make("Flame", x, 0.5f, trap.transform, "Fire");
		flame.AddComponent<BoxCollider2D>().isTrigger = true;
		FlameScript script = trap.AddComponent<FlameScript>();
		script.flameLength = 2;
		script.waitTime = 3;
		script.startWait = 0.5f;
		return script;
	}

	[Fact]
	public void TheFlameTrapBurnsInCyclesNearThePlayerAndBurnsThePlayer()
	{
		PlayerControl player = Level();
		FlameScript trap = FlameTrap(6);
		// At x 100 this trap stays off, while the one at x 6 cycles; that difference is the
		// near-the-player condition in the test name.
		FlameScript farTrap = FlameTrap(100);
		Engine.Run(0.4f);
		Assert.False(trap.particleSystem.enableEmission);
		Engine.Run(0.2f);
		Assert.True(trap.particleSystem.enableEmission);
		Assert.True(trap.GetComponentInChildren<BoxCollider2D>().enabled);
		Assert.True(trap.audio.isPlaying);
		Engine.Run(1.5f);
		Assert.False(trap.particleSystem.enableEmission);
		Assert.False(trap.GetComponentInChildren<BoxCollider2D>().enabled);
		Engine.Run(1);
		Assert.True(trap.particleSystem.enableEmission);
		Assert.False(farTrap.particleSystem.enableEmission);

		// Moving the player into the burning flame at x 6 kills it within one step and plays the
		// Die state.
		player.transform.position = new Vector3(6, 0.5f, 0);
		Engine.Step();
		Assert.False(player.alive);
		Assert.True(player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Die"));
	}

	[Fact]
	public void TheRollingBarrelStopsBurnsAndIsDestroyed()
	{
		Level();
		GameObject barrel = SceneBuilder.Make("Barrel", 3, 0.5f);
		Rigidbody2D body = barrel.AddComponent<Rigidbody2D>();
		barrel.AddComponent<CircleCollider2D>();
		AudioSource sound = barrel.AddComponent<AudioSource>();
		sound.clip = SceneBuilder.Clip(30);
		barrel.AddComponent<IndianaJones_Barrel>().fireParticles = SceneBuilder.Prefab("Fire");
		// The stop trigger sits 1.5 units ahead. At about 1 unit per second the barrel reaches it
		// after roughly 1.5 seconds, so the loop below waits up to 100 frames for the fire child.
		SceneBuilder.Trigger("StopBarrel", "Untagged", 4.5f, 0.5f, 0.2f);
		Engine.Run(1);
		Assert.InRange(body.velocity.x, 0.9f, 1);
		// Pitch tracks speed: a velocity near 1 gives a pitch near 1/3, compared to one decimal
		// place.
		Assert.Equal(body.velocity.x / 3, sound.pitch, 1);
		Assert.True(sound.isPlaying);
		Assert.Equal(0.5f, barrel.transform.position.y, 3);

		for (int frame = 0; frame < 100 && barrel.transform.Find("Fire(Clone)") == null; frame++) Engine.Step();
		Assert.NotNull(barrel.transform.Find("Fire(Clone)"));
		Assert.False(sound.isPlaying);
		// The barrel is destroyed about two seconds after catching fire: still present at 1.9
		// seconds with drag raised to 1, gone 0.2 seconds later. The null checks rely on Unity's
		// equality treating a destroyed object as null.
		Engine.Run(1.9f);
		Assert.True(barrel != null);
		Assert.Equal(1, body.drag);
		Engine.Run(0.2f);
		Assert.True(barrel == null);
	}

	[Fact]
	public void LavaScrollsItsTextureAndSoundsWhileThePlayerIsInside()
	{
		PlayerControl player = Level();
		GameObject lava = SceneBuilder.Make("Lava", 0, -5);
		lava.AddComponent<Renderer>();
		lava.AddComponent<LavaScript>();
		GameObject zone = SceneBuilder.Trigger("LavaZone", "Untagged", 5, 0.5f, 1);
		AudioSource sound = zone.AddComponent<AudioSource>();
		sound.clip = SceneBuilder.Clip(30);
		zone.AddComponent<LavaSoundZone>();
		Engine.Run(1);
		Vector2 offset = lava.renderer.materials[0].GetTextureOffset("_MainTex");
		// After one second the offset is sin(1/5), about 0.199, on both axes.
		Assert.Equal(Mathf.Sin(1 / 5f), offset.x, 3);
		Assert.Equal(offset.x, offset.y);
		Assert.False(sound.isPlaying);

		// With the renderer disabled the offset must stay frozen. Meanwhile the player inside the
		// zone at x 5 starts the sound, and leaving the zone stops it after one step.
		lava.renderer.enabled = false;
		player.transform.position = new Vector3(5, 0.5f, 0);
		Engine.Run(1);
		Assert.Equal(offset.x, lava.renderer.materials[0].GetTextureOffset("_MainTex").x);
		Assert.True(sound.isPlaying);
		player.transform.position = new Vector3(10, 0.5f, 0);
		Engine.Step();
		Assert.False(sound.isPlaying);
	}

	[Fact]
	public void APortalSendsThePlayerAndTheCameraOnce()
	{
		PlayerControl player = Level();
		GameObject portal = SceneBuilder.Trigger("Portal", "Untagged", 0.5f, 0.5f, 0.3f);
		AudioSource sound = portal.AddComponent<AudioSource>();
		sound.clip = SceneBuilder.Clip(1);
		portal.AddComponent<PortalScript>().transformToSendTo = SceneBuilder.Make("Exit", 50, 3);
		// Following is turned off, so the camera position checked below can only come from the
		// portal. The portal moves the camera to the exit and keeps z at -10.
		Camera.GetComponent<CameraFollow>().isFollowing = false;
		Engine.Step();
		Assert.Equal(new Vector3(50, 3, 0).ToString(), player.transform.position.ToString());
		Assert.Equal(new Vector3(50, 3, -10).ToString(), Camera.transform.position.ToString());
		Assert.True(sound.isPlaying);

		// Re-entering the portal within 0.1 seconds leaves the player where it was, so the portal
		// sends only once.
		player.transform.position = new Vector3(0.5f, 0.5f, 0);
		Engine.Run(0.1f);
		Assert.Equal(0.5f, player.transform.position.x);
	}

	[Fact]
	public void TheCameraFollowsThePlayerUntilTurnedOff()
	{
		PlayerControl player = Level();
		Engine.Step();
		player.transform.position = new Vector3(7, 2, 0);
		Engine.Step();
		Assert.Equal(7, Camera.transform.position.x);
		Assert.Equal(player.transform.position.y, Camera.transform.position.y);
		Assert.Equal(-10, Camera.transform.position.z);

		// Once following is off, a later player move leaves the camera at x 7.
		Camera.GetComponent<CameraFollow>().isFollowing = false;
		player.transform.position = new Vector3(20, 0.5f, 0);
		Engine.Step();
		Assert.Equal(7, Camera.transform.position.x);
	}
}
