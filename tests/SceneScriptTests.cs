/*
 * Runs two scripted scenes end to end. In the intro, IntroScript drives a hero with no player
 * input; in the alien abduction, AlienAbductionScript answers the player touching a bumper. The
 * intro test builds its whole scene by hand. The alien test wires every reference of the script to
 * built objects before the first step. Both tests end by checking Application.loadedLevelName
 * after the script loads a scene.
 */
using UnityEngine;
using Xunit;

public class SceneScriptTests : SceneTest
{
	[Fact]
	public void TheIntroHeroRunsShootsJumpsAndTheSceneReloadsPastTwoSixty()
	{
		Engine.NewScene("IntroScene");
		SceneBuilder.Make("Main Camera", 0, 0, null, "MainCamera");
		SceneBuilder.Floor(-20, 300, 0);
		// The four enemies are parked far below the floor, where only their Animation components
		// are used; the orc starts its laugh on the first step.
		foreach (string enemy in new[] { "EnemySkeleton", "EnemyBuffalo", "EnemyGhost", "EnemyOrc" }) SceneBuilder.Make(enemy, 0, -50).AddComponent<Animation>();
		GameObject hero = SceneBuilder.Make("Hero", 0, 0.5f);
		Rigidbody2D body = hero.AddComponent<Rigidbody2D>();
		hero.AddComponent<CircleCollider2D>();
		hero.AddComponent<Animator>();
		SceneBuilder.Make("groundCheck_Front", 0.3f, -0.1f, hero.transform);
		SceneBuilder.Make("groundCheck_Back", -0.3f, -0.1f, hero.transform);
		IntroScript intro = SceneBuilder.Fill(hero.AddComponent<IntroScript>());
		intro.jumpForce = 400;
		intro.speed = 10;
		intro.rocket = SceneBuilder.Rocket();
		SceneBuilder.Trigger("Box", "environment", 3, 0.5f, 0.5f);
		SceneBuilder.Trigger("DeathColider", "Untagged", 10, 0.5f, 0.5f);
		SceneBuilder.Trigger("Spider", "Enemy", 20, 0.5f, 0.5f);

		Engine.Step();
		Assert.True(GameObject.Find("EnemyOrc").GetComponent<Animation>().IsPlaying("orc_laugh"));
		// The first step already sets a run speed of 4 and fires a rocket, and the box at x 3 is
		// gone within half a second.
		Assert.Equal(4, body.velocity.x);
		Assert.True(Shown("Rocket(Clone)"));
		Engine.Run(0.5f);
		Assert.False(Shown("Box"));
		// The first jump comes between 1.9 and 2.1 seconds, and a second follows within the next
		// 2.5 seconds.
		Engine.Run(1.4f);
		Assert.Equal(0, Played(intro.jumpClips));
		Engine.Run(0.2f);
		Assert.Equal(1, Played(intro.jumpClips));
		Assert.True(body.velocity.y > 0);
		Engine.Run(2.5f);
		Assert.Equal(2, Played(intro.jumpClips));

		// Past x 260 the script reloads IntroScene, which removes the hero.
		hero.transform.position = new Vector3(261, 0.5f, 0);
		Engine.Step();
		Assert.Equal("IntroScene", Application.loadedLevelName);
		Assert.Null(GameObject.Find("Hero"));
	}

	[Fact]
	public void TheAliensAnswerTwoTouchesWithLightsThenBeamThePlayerUpToTheNextLevel()
	{
		PlayerControl player = Level("AlienAbduction");
		SpriteRenderer[] lights = new SpriteRenderer[5];
		for (int i = 0; i < 5; i++) lights[i] = SceneBuilder.Make("AlienLight_0" + (i + 1), i, 8).AddComponent<SpriteRenderer>();
		GameObject bumper = SceneBuilder.Trigger("Bumper", "Untagged", 3, 0.5f, 0.3f);
		tk2dSprite bumperSprite = bumper.AddComponent<tk2dSprite>();
		AlienAbductionScript aliens = bumper.AddComponent<AlienAbductionScript>();
		aliens.request = SceneBuilder.Clip(6);
		aliens.responseShort = SceneBuilder.Clip(2);
		aliens.responseLong = SceneBuilder.Clip(18);
		aliens.spriteColors = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() };
		aliens.alienTransform = SceneBuilder.Make("AlienShip", 0, 10).transform;
		aliens.alienMark1 = SceneBuilder.Make("Mark1", 0, 4).transform;
		aliens.alienMark2 = SceneBuilder.Make("Mark2", 3, 8).transform;
		aliens.heroTransform = player.transform;
		aliens.heroRigidbody = player.rigidbody2D;
		aliens.radio1 = SceneBuilder.Make("Radio1", 0, 0).AddComponent<ParticleSystem>();
		aliens.radio2 = SceneBuilder.Make("Radio2", 0, 0).AddComponent<ParticleSystem>();
		aliens.alienParticleSystem = SceneBuilder.Make("AlienParticles", 0, 0).AddComponent<ParticleSystem>();
		aliens.cameraScript = Camera.GetComponent<CameraFollow>();
		Engine.Step();
		Assert.False(aliens.radio1.enableEmission);

		player.transform.position = new Vector3(3, 0.5f, 0);
		// The first touch switches the bumper sprite and starts radio1. By about 8.9 seconds the
		// short response is playing, the lights show the sequence 2, 4, 1, 4, 3 as indices into
		// spriteColors, and the ship sits at the bumper's x and Mark1's height.
		Engine.Run(0.1f);
		Assert.Equal("Bumper_Up_FrameA", bumperSprite.spriteName);
		Assert.True(aliens.radio1.enableEmission);
		Engine.Run(6.8f);
		Assert.False(aliens.radio2.enableEmission);
		Assert.False(aliens.isShortResponseRecieved);
		Engine.Run(2);
		Assert.Same(aliens.responseShort, aliens.audio.clip);
		Assert.Equal(new[] { 2, 4, 1, 4, 3 }, System.Array.ConvertAll(lights, light => System.Array.IndexOf(aliens.spriteColors, light.sprite)));
		Assert.Equal(new Vector3(3, 4, 0).ToString(), aliens.alienTransform.position.ToString());

		// Away from the bumper, the lights reset to colour 0 and the sprite shows frame C. A
		// second touch then sends the second request and marks the player at the end.
		player.transform.position = new Vector3(10, 0.5f, 0);
		Engine.Run(2.2f);
		Assert.Equal("Bumper_Up_FrameC", bumperSprite.spriteName);
		Assert.All(lights, light => Assert.Same(aliens.spriteColors[0], light.sprite));
		player.transform.position = new Vector3(3, 0.5f, 0);
		Engine.Run(7.1f);
		Assert.True(aliens.isSecondRequestSent);
		Assert.True(player.atEnd);
		// The long response is still running after 8 seconds and done within 10 more, leaving the
		// alien particles on and the lights reset.
		Engine.Run(8);
		Assert.Contains(lights, light => light.sprite != aliens.spriteColors[0]);
		Assert.False(aliens.isLongResponseCompleted);
		Engine.Run(10);
		Assert.True(aliens.isLongResponseCompleted);
		Assert.True(aliens.alienParticleSystem.enableEmission);
		Assert.All(lights, light => Assert.Same(aliens.spriteColors[0], light.sprite));

		// Steps up to 1000 times until AlienLevel1 loads. aliens is compared with null because the
		// component is gone once the scene changes, and while pauseTime is negative the camera
		// must not follow.
		for (int frame = 0; frame < 1000 && Application.loadedLevelName == "AlienAbduction"; frame++)
		{
			Engine.Step();
			if (aliens != null && aliens.pauseTime < 0) Assert.False(aliens.cameraScript.isFollowing);
		}
		Assert.Equal("AlienLevel1", Application.loadedLevelName);
	}
}
