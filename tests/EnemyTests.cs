using System;
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest
{
	static int HitPoints(MonoBehaviour enemy) { return (int)enemy.GetType().GetField("hitPoints").GetValue(enemy); }

	static bool Playing(MonoBehaviour enemy, string clip) { return enemy.GetComponent<Animation>().IsPlaying(clip); }

	static PlayerControl Player { get { return GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControl>(); } }

	static void Fire(float x)
	{
		((Rigidbody2D)UnityEngine.Object.Instantiate(Player.rocket, new Vector3(x, 0.5f, 0), Quaternion.identity)).velocity = new Vector2(10, 0);
	}

	static Rigidbody2D FireBall()
	{
		Rigidbody2D fireball = SceneBuilder.Prefab("FireBall", typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
		fireball.gravityScale = 0;
		return fireball;
	}

	static T Enemy<T>(string name, float x, int hitPoints) where T : MonoBehaviour
	{
		T enemy = SceneBuilder.Enemy<T>(name, x, hitPoints);
		enemy.GetType().GetField("dropItem")?.SetValue(enemy, SceneBuilder.Prefab("Loot"));
		return enemy;
	}

	/// <summary>Walks right at its speed, then back once past its start plus its distance.</summary>
	static void Patrols(MonoBehaviour enemy)
	{
		enemy.GetType().GetField("moveSpeed").SetValue(enemy, 1f);
		enemy.GetType().GetField("moveDistance").SetValue(enemy, 0.5f);
		Engine.Run(0.3f);
		Assert.InRange(enemy.rigidbody2D.velocity.x, 0.9f, 1);
		Engine.Run(0.5f);
		Assert.InRange(enemy.rigidbody2D.velocity.x, -1, -0.9f);
	}

	static void JumpsNearARocket(MonoBehaviour enemy)
	{
		GameObject rocket = SceneBuilder.Make("Rocket(Clone)", enemy.transform.position.x + 1.5f, 0.5f, GameObject.Find("ObjectPool").transform);
		Engine.Step();
		Assert.True(enemy.rigidbody2D.velocity.y > 1);
		UnityEngine.Object.Destroy(rocket);
	}

	static void LaughsAtADeadPlayer(MonoBehaviour enemy, string laugh)
	{
		Player.kill();
		Engine.Run(0.1f);
		Assert.True(Playing(enemy, laugh));
		Assert.Equal(WrapMode.Loop, enemy.GetComponent<Animation>()[laugh].wrapMode);
		Assert.Equal(1, Played((AudioClip[])enemy.GetType().GetField("laughClips").GetValue(enemy)));
	}

	/// <summary>Hits until none is left: the death plays, then after the delay the enemy goes and leaves its item.</summary>
	static void DiesAndDrops(MonoBehaviour enemy, string death, float delay)
	{
		while (HitPoints(enemy) > 1)
		{
			enemy.gameObject.SendMessage("Hurt", null);
			Engine.Run(1);
		}
		Assert.True(enemy != null);
		enemy.gameObject.SendMessage("Hurt", null);
		Engine.Step();
		Assert.True(Playing(enemy, death));
		Engine.Run(delay - 0.1f);
		Assert.True(enemy != null);
		Engine.Run(0.2f);
		Assert.True(enemy == null);
		Assert.Equal(enemy.GetType().GetField("dropItem") != null, Shown("Loot(Clone)"));
	}

	[Fact]
	public void ARocketHurtsEachEnemyByNameAndExplodesWithText()
	{
		Level(x: -15);
		Type[] scripts = { typeof(EnemyScript_Avacado), typeof(EnemyScript_FlyingDragon), typeof(EnemyScript_Warewolf), typeof(EnemyScript_Ghost),
			typeof(EnemyScript_Mummy), typeof(EnemyScript_Orc), typeof(EnemyScript_Skeleton), typeof(EnemyScript_AlienTriPod),
			typeof(EnemyScript_AlienGroundCrawler), typeof(EnemyScript_AlienUFO), typeof(EnemyScript_AlienSweeper), typeof(EnemyScript_Buffalo) };
		string[] names = { "Enemy_Avacado", "micro_dragon", "micro_werewolf", "EnemyGhost", "EnemyMummy", "EnemyOrc", "EnemySkeleton",
			"EnemyAlien_TriPod", "Enemy_AlienGroundCrawler", "Enemy_Alien_UFO", "EnemyAlien_Sweeper", "EnemyBuffalo" };
		MonoBehaviour[] enemies = new MonoBehaviour[12];
		for (int i = 0; i < 12; i++) enemies[i] = SceneBuilder.Enemy(names[i], scripts[i], i * 10, 2);
		Engine.Step();
		for (int i = 0; i < 12; i++) Fire(i * 10 - 1.2f);
		Engine.Run(0.2f);
		Assert.All(enemies, enemy => Assert.Equal(1, HitPoints(enemy)));
		Assert.Equal(0, GameObject.Find("ObjectPool").transform.childCount);
		Assert.Null(GameObject.Find("Rocket(Clone)"));
		Assert.True(Shown("ExplosionText(Clone)"));
		Assert.False(Shown("Explosion(Clone)"));
	}

	[Fact]
	public void ARocketDestroysEnvironmentAndExplosivesAndExpiresOnItsOwn()
	{
		Level(x: -15);
		SceneBuilder.Trigger("Crate", "environment", 0, 0.5f, 0.3f);
		SceneBuilder.Trigger("Drum", "Explosive", 10, 0.5f, 0.3f);
		Engine.Step();
		Fire(-1);
		Fire(9);
		Engine.Run(0.2f);
		Assert.False(Shown("Crate"));
		Assert.False(Shown("Drum"));
		Assert.True(Shown("Explosion(Clone)"));
		Assert.True(Shown("ExplosionText(Clone)"));
		Assert.Equal(2, Played(Player.rocket.GetComponent<Rocket>().explosionClips));

		Fire(20);
		Engine.Run(1.5f);
		Assert.True(Shown("Rocket(Clone)"));
		Engine.Run(0.2f);
		Assert.False(Shown("Rocket(Clone)"));
	}

	[Fact]
	public void TheAvocadoHopsTowardThePlayerLaughsAndDropsItsItemOnce()
	{
		Level();
		EnemyScript_Avacado avacado = Enemy<EnemyScript_Avacado>("Enemy_Avacado", 5, 1);
		Engine.Run(0.1f);
		Assert.True(avacado.rigidbody2D.velocity.y > 0);
		Assert.True(avacado.rigidbody2D.velocity.x < 0);
		Player.kill();
		Engine.Run(0.1f);
		Assert.Equal(1, Played(avacado.laughClips));

		avacado.Hurt();
		avacado.Hurt();
		Engine.Step();
		Assert.True(avacado == null);
		Assert.Equal(1, Played(avacado.deathClips));
		Assert.True(Shown("Loot(Clone)"));
		UnityEngine.Object.Destroy(GameObject.Find("Loot(Clone)"));
		Engine.Step();
		Assert.False(Shown("Loot(Clone)"));
	}

	[Fact]
	public void TheBuffaloPatrolsThrowsBarrelsJumpsAndTaunts()
	{
		Level();
		EnemyScript_Buffalo buffalo = Enemy<EnemyScript_Buffalo>("EnemyBuffalo", 6, 2);
		buffalo.barrel = SceneBuilder.Prefab("Barrel", typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
		Patrols(buffalo);
		for (int frame = 0; frame < 400 && !Shown("Barrel(Clone)"); frame++) Engine.Step();
		Assert.Equal(-3.5f, GameObject.Find("Barrel(Clone)").GetComponent<Rigidbody2D>().velocity.x);
		Assert.True(Played(buffalo.attackClips) >= 1);
		Engine.Run(1.1f);
		JumpsNearARocket(buffalo);
		LaughsAtADeadPlayer(buffalo, "buffalo_taunt");
		DiesAndDrops(buffalo, "buffalo_die", 2);
	}

	[Fact]
	public void TheFlowerFacesAndShootsThePlayerAndIsHurtByParticles()
	{
		PlayerControl player = Level();
		EnemyScript_Flower flower = Enemy<EnemyScript_Flower>("EnemyFlower", 5, 2);
		flower.fireball = FireBall();
		Engine.Run(3.9f);
		Assert.False(Shown("FireBall(Clone)"));
		Engine.Run(0.2f);
		Vector2 shot = GameObject.Find("FireBall(Clone)").GetComponent<Rigidbody2D>().velocity;
		Assert.Equal(-5, shot.x, 3);
		Assert.Equal(0, shot.y, 3);
		Assert.True(flower.GetComponent<Animator>().GetBool("attack"));
		player.transform.position = new Vector3(9, 0.5f, 0);
		Engine.Step();
		Assert.Equal(Quaternion.Euler(0, 290, 0).y, flower.transform.localRotation.y, 3);

		flower.gameObject.SendMessage("OnParticleCollision", player.gameObject);
		Assert.True(flower.GetComponent<Animator>().GetBool("damage"));
		Engine.Run(0.3f);
		flower.gameObject.SendMessage("OnParticleCollision", player.gameObject);
		Assert.True(flower.GetComponent<Animator>().GetBool("death"));
		Engine.Run(2.1f);
		Assert.True(flower == null);
		Assert.True(Shown("Loot(Clone)"));
	}

	[Fact]
	public void TheFlowerAndTheDragonKillOnTouchingThePlayersSphere()
	{
		foreach (Type script in new[] { typeof(EnemyScript_Flower), typeof(EnemyScript_FlyingDragon) })
		{
			PlayerControl player = Level();
			SceneBuilder.Make("Player3dColider", 0, 0.5f, player.transform).AddComponent<SphereCollider>();
			MonoBehaviour enemy = SceneBuilder.Enemy("Plant", script, 20, 1);
			enemy.tag = "Untagged";
			script.GetField("fireball").SetValue(enemy, FireBall());
			enemy.gameObject.AddComponent<SphereCollider>().isTrigger = true;
			Engine.Step();
			Assert.True(player.alive);
			enemy.transform.position = new Vector3(0.5f, 0.5f, 0);
			Engine.Step();
			Assert.False(player.alive);
		}
	}

	[Fact]
	public void ADyingEnemyNoLongerKillsThePlayer()
	{
		PlayerControl player = Level();
		EnemyScript_Skeleton skeleton = Enemy<EnemyScript_Skeleton>("EnemySkeleton", 5, 1);
		Engine.Step();
		skeleton.Hurt();
		skeleton.Hurt();
		Assert.Equal(1, Played(skeleton.deathClips));
		player.transform.position = skeleton.transform.position;
		Engine.Run(1);
		Assert.True(player.alive);
		Assert.True(skeleton != null);
	}

	[Fact]
	public void TheDragonHoversShootsTowardThePlayerAndDies()
	{
		Level();
		EnemyScript_FlyingDragon dragon = Enemy<EnemyScript_FlyingDragon>("micro_dragon", 5, 2);
		dragon.rigidbody2D.gravityScale = 0;
		dragon.speed = 0.05f;
		dragon.yTravel = 1;
		dragon.fireball = FireBall();
		Engine.Step();
		Assert.Equal(-2, GameObject.Find("FireBall(Clone)").GetComponent<Rigidbody2D>().velocity.x);
		Assert.True(Playing(dragon, "dragon_bite"));
		Engine.Run(0.4f);
		Assert.InRange(dragon.transform.position.y, 1.45f, 1.6f);
		Engine.Run(0.4f);
		Assert.InRange(dragon.transform.position.y, 0.5f, 0.7f);

		dragon.Hurt();
		Assert.Contains(new[] { "dragon_hit_front", "dragon_hit_right", "dragon_hit_left" }, clip => Playing(dragon, clip));
		DiesAndDrops(dragon, "dragon_die", 1.05f);
	}

	/// <summary>One enemy 9 from the player that patrols and jumps near a rocket, and another of its kind far off.</summary>
	static T Patrolling<T>(string name, out T other) where T : MonoBehaviour
	{
		Level();
		T enemy = Enemy<T>(name, 9, 2);
		other = Enemy<T>(name, -25, 2);
		other.GetType().GetField("moveSpeed").SetValue(other, 1f);
		Patrols(enemy);
		JumpsNearARocket(enemy);
		return enemy;
	}

	[Fact]
	public void TheGhostPatrolsThrowsWithinEightJumpsAndLaughs()
	{
		EnemyScript_Ghost other;
		EnemyScript_Ghost ghost = Patrolling("EnemyGhost", out other);
		Assert.Equal(0, Played(ghost.attackClips));
		ghost.transform.position = new Vector3(7.5f, 0.5f, 0);
		Engine.Step();
		Assert.True(Playing(ghost, "ghost_attack_with_ball_new"));
		Assert.Equal(1, Played(ghost.attackClips));
		DiesAndDrops(other, "ghost_panic_new", 3);
		LaughsAtADeadPlayer(ghost, "ghost_laugh_new");
	}

	[Fact]
	public void TheMummyPatrolsOnlyWithinTwentyJumpsAndLaughs()
	{
		EnemyScript_Mummy far;
		EnemyScript_Mummy mummy = Patrolling("EnemyMummy", out far);
		Assert.Equal(0, far.rigidbody2D.velocity.x);
		DiesAndDrops(far, "mummy_die", 2.8f);
		LaughsAtADeadPlayer(mummy, "mummy_laugh");
	}

	[Fact]
	public void TheOrcPatrolsChargesWithinSevenJumpsAndLaughs()
	{
		EnemyScript_Orc other;
		EnemyScript_Orc orc = Patrolling("EnemyOrc", out other);
		DiesAndDrops(other, "orc_die", 2.8f);
		orc.transform.position = new Vector3(6, 0.5f, 0);
		orc.rigidbody2D.velocity = Vector2.zero;
		Engine.Step();
		Assert.True(Playing(orc, "orc_panic"));
		Engine.Run(1.2f);
		Assert.True(Playing(orc, "orc_attack_repeatedly"));
		Engine.Run(1.5f);
		Assert.InRange(orc.transform.position.x, -1.2f, -0.6f);
		Assert.False(Player.alive);
		Assert.Equal(2, Played(orc.attackClips));
		LaughsAtADeadPlayer(orc, "orc_laugh");
	}

	[Fact]
	public void TheSkeletonPatrolsJumpsNearRocketsAndLaughs()
	{
		EnemyScript_Skeleton other;
		EnemyScript_Skeleton skeleton = Patrolling("EnemySkeleton", out other);
		DiesAndDrops(other, "skeleton_die", 2.8f);
		LaughsAtADeadPlayer(skeleton, "skeleton_laugh");
	}

	[Fact]
	public void ADeadSkeletonDoesNotLaughAndGoesOnTime()
	{
		PlayerControl player = Level();
		EnemyScript_Skeleton skeleton = Enemy<EnemyScript_Skeleton>("EnemySkeleton", 3.9f, 1);
		Engine.Step();
		skeleton.Hurt();
		player.kill();
		Engine.Run(2.9f);
		Assert.True(skeleton == null);
		Assert.Equal(0, Played(skeleton.laughClips));
	}

	[Fact]
	public void TheTriPodAttacksOnThreeLegsWithinEightThenEscapesAndDies()
	{
		PlayerControl player = Level();
		EnemyScript_AlienTriPod tripod = Enemy<EnemyScript_AlienTriPod>("EnemyAlien_TriPod", 8.5f, 1);
		tripod.moveSpeed = 2;
		Engine.Run(0.5f);
		Assert.Equal(8.5f, tripod.transform.position.x);
		tripod.transform.position = new Vector3(7.5f, 0.5f, 0);
		Engine.Run(0.7f);
		Assert.True(Playing(tripod, "hit"));
		Assert.InRange(tripod.transform.position.x, 0, 0.5f);
		Assert.True(player.GetComponent<Animator>().GetBool("DieElectricity"));
		Engine.Run(1);
		Assert.InRange(tripod.transform.position.x, 8.2f, 8.5f);
		Assert.Equal(2, Played(tripod.attackClips));

		tripod.Hurt();
		Assert.True(Playing(tripod, "escape"));
		Engine.Run(1.1f);
		Assert.True(tripod == null);
		Assert.True(Shown("Loot(Clone)"));
	}

	[Fact]
	public void ATriPodKilledWhileNotAttackingEscapesUntilRemoved()
	{
		Level();
		EnemyScript_AlienTriPod tripod = Enemy<EnemyScript_AlienTriPod>("EnemyAlien_TriPod", 20, 1);
		Engine.Step();
		tripod.Hurt();
		Engine.Run(0.9f);
		Assert.True(Playing(tripod, "escape"));
	}

	[Fact]
	public void TheUfoPatrolsWithinFifteenAndHidesItsBeamWhenItDies()
	{
		Level();
		EnemyScript_AlienUFO ufo = Enemy<EnemyScript_AlienUFO>("Enemy_Alien_UFO", 14, 1);
		GameObject beam = SceneBuilder.Make("Beam Electro", 14, 0, ufo.transform);
		Patrols(ufo);
		ufo.transform.position = new Vector3(16, 0.5f, 0);
		Engine.Step();
		Assert.Equal(0, ufo.rigidbody2D.velocity.x);

		ufo.transform.position = new Vector3(14, 0.5f, 0);
		ufo.Hurt();
		Assert.False(beam.activeInHierarchy);
		Assert.True(Playing(ufo, "alienUFO_Die"));
		Engine.Run(2.1f);
		Assert.True(ufo == null);
		Assert.True(Shown("Loot(Clone)"));
	}

	[Fact]
	public void WerewolvesCrawlersAndSweepersTakeRocketHitsUntilDestroyed()
	{
		Level(x: -15);
		EnemyScript_Warewolf werewolf = SceneBuilder.Enemy<EnemyScript_Warewolf>("micro_werewolf", 0, 3);
		EnemyScript_AlienGroundCrawler crawler = SceneBuilder.Enemy<EnemyScript_AlienGroundCrawler>("Enemy_AlienGroundCrawler", 10, 1);
		EnemyScript_AlienSweeper sweeper = SceneBuilder.Enemy<EnemyScript_AlienSweeper>("EnemyAlien_Sweeper", 20, 1);
		Engine.Step();
		for (int shot = 1; shot <= 3; shot++)
		{
			Assert.True(werewolf != null);
			Fire(-1);
			Engine.Run(0.2f);
			Assert.Equal(3 - shot, werewolf.hitPoints);
		}
		Assert.True(werewolf == null);
		Fire(9);
		Fire(19);
		Engine.Run(0.2f);
		Assert.True(crawler == null);
		Assert.True(sweeper == null);
	}
}
