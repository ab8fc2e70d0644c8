using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds in code the objects that the scripts look up by name, tag and layer, since there are no
/// scene files here. Blank placeholders (silent clips, empty sprites) stand where art is needed.
/// </summary>
public static class SceneBuilder
{
	public static AudioClip Clip(float seconds)
	{
		return AudioClip.Create("silent", (int)(seconds * 8000), 1, 8000, false);
	}

	/// <summary>Gives a script's empty clip settings a silent clip each, as the scene's art would.</summary>
	public static T Fill<T>(T script) where T : MonoBehaviour
	{
		foreach (FieldInfo field in script.GetType().GetFields())
		{
			if (field.FieldType == typeof(AudioClip[]) && field.GetValue(script) == null) field.SetValue(script, new[] { Clip(0.5f), Clip(0.5f) });
			if (field.FieldType == typeof(AudioClip) && field.GetValue(script) == null) field.SetValue(script, Clip(0.5f));
		}
		return script;
	}

	public static GameObject Make(string name, float x, float y, Transform parent = null, string tag = "Untagged")
	{
		GameObject made = new GameObject(name);
		made.tag = tag;
		made.transform.parent = parent;
		made.transform.position = new Vector3(x, y, 0);
		return made;
	}

	/// <summary>A circle trigger, such as a coin or the level's end.</summary>
	public static GameObject Trigger(string name, string tag, float x, float y, float radius)
	{
		GameObject trigger = Make(name, x, y, null, tag);
		CircleCollider2D circle = trigger.AddComponent<CircleCollider2D>();
		circle.isTrigger = true;
		circle.radius = radius;
		return trigger;
	}

	/// <summary>A solid block on the "floor" layer whose top is at the given height.</summary>
	public static GameObject Floor(float left, float right, float top)
	{
		GameObject floor = Make("GroundColider", (left + right) / 2, top - 0.5f);
		floor.layer = LayerMask.NameToLayer("floor");
		floor.AddComponent<BoxCollider2D>().size = new Vector2(right - left, 1);
		return floor;
	}

	public static GameObject Prefab(string name, params Type[] components)
	{
		GameObject prefab = new GameObject(name);
		foreach (Type component in components) prefab.AddComponent(component);
		return Engine.Prefab(prefab);
	}

	/// <summary>A new scene with the camera and its scripts, the windows, the pause button, the object pool and a floor.</summary>
	public static void Level(string sceneName)
	{
		Engine.NewScene(sceneName);
		GameObject camera = Make("Main Camera", 0, 0, null, "MainCamera");
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<GameScript>();
		camera.AddComponent<ScoreScript>();
		camera.AddComponent<EndLevel1>();
		camera.AddComponent<CameraFollow>();
		camera.AddComponent<GameDataManager>();
		foreach (string window in new[] { "WindowCompleted", "WindowPaused" }) Make(window + "Panel", 0, 0, Make(window, 0, 0).transform);
		Make("Button", 0, 0, Make("ButtonOvalPause", 0, 0).transform).AddComponent<buttonScript_Pause>();
		Make("ObjectPool", 0, 0);
		Floor(-20, 300, 0);
	}

	/// <summary>The player standing on the floor, with its ground checks, effects, rocket and, on flying levels, its jet pack.</summary>
	public static PlayerControl Player(float x, bool flying = false)
	{
		GameObject player = Make("Player", x, 0.5f, null, "Player");
		player.AddComponent<Rigidbody2D>().fixedAngle = true;
		player.AddComponent<CircleCollider2D>();
		player.AddComponent<Animator>();
		Make("groundCheck_Front", x + 0.3f, -0.1f, player.transform);
		Make("groundCheck_Back", x - 0.3f, -0.1f, player.transform);
		if (flying)
		{
			GameObject jetPack = Make("JetPack", x, 0.5f, player.transform);
			jetPack.AddComponent<ParticleEmitter>().emit = false;
			jetPack.AddComponent<AudioSource>().clip = Clip(60);
		}
		PlayerControl control = Fill(player.AddComponent<PlayerControl>());
		control.isFlyingLevel = flying;
		control.moveForce = 365;
		control.maxSpeed = 5;
		control.jumpForce = 400;
		control.speed = 10;
		control.bloodParticles = Prefab("Blood", typeof(Renderer));
		control.deathParticles = Prefab("DeathParticles");
		control.fireParticles = Prefab("FireParticles");
		control.electricityParticles = Prefab("ElectricityParticles");
		control.poopParticles = Prefab("PoopParticles", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		control.rocket = Rocket();
		return control;
	}

	/// <summary>The rocket prefab with its explosions.</summary>
	public static Rigidbody2D Rocket()
	{
		GameObject rocket = Prefab("Rocket", typeof(Rigidbody2D), typeof(CircleCollider2D));
		rocket.GetComponent<Rigidbody2D>().gravityScale = 0;
		rocket.GetComponent<CircleCollider2D>().isTrigger = true;
		rocket.GetComponent<CircleCollider2D>().radius = 0.1f;
		Rocket script = Fill(rocket.AddComponent<Rocket>());
		script.explosionText = Prefab("ExplosionText");
		script.explosionNoText = Prefab("Explosion");
		return rocket.GetComponent<Rigidbody2D>();
	}

	/// <summary>An enemy tagged "Enemy" on the floor: a body, a trigger circle, its animations, a ground check and solid feet.</summary>
	public static MonoBehaviour Enemy(string name, Type script, float x, int hitPoints)
	{
		GameObject enemy = Make(name, x, 0.5f, null, "Enemy");
		Rigidbody2D body = enemy.AddComponent<Rigidbody2D>();
		body.mass = 5;
		body.fixedAngle = true;
		enemy.AddComponent<CircleCollider2D>().isTrigger = true;
		enemy.AddComponent<Animation>();
		enemy.AddComponent<Animator>();
		Make("GroundCheck", x, -0.1f, enemy.transform);
		Make("Feet", x, 0.1f, enemy.transform).AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.2f);
		MonoBehaviour added = Fill((MonoBehaviour)enemy.AddComponent(script));
		script.GetField("hitPoints").SetValue(added, hitPoints);
		return added;
	}

	public static T Enemy<T>(string name, float x, int hitPoints) where T : MonoBehaviour
	{
		return (T)Enemy(name, typeof(T), x, hitPoints);
	}

	/// <summary>The "LevelsMenu" scene: a GameDataManager over the level items, three to a pager page under "WindowLevels", after its first frame.</summary>
	public static tk2dUIExtDemoLevel[] Menu(params string[] levelNames)
	{
		Engine.NewScene("LevelsMenu");
		GameObject windowLevels = Make("WindowLevels", 0, 0);
		GameObject pagerObject = Make("Pager", 0, 0, windowLevels.transform);
		tk2dUIExtPager pager = pagerObject.AddComponent<tk2dUIExtPager>();
		pager.pages = new GameObject[(levelNames.Length + 2) / 3];
		tk2dUIExtDemoLevel[] items = new tk2dUIExtDemoLevel[levelNames.Length];
		for (int i = 0; i < levelNames.Length; i++)
		{
			if (i % 3 == 0) pager.pages[i / 3] = Make("Page" + (i / 3 + 1), 0, 0, pagerObject.transform);
			items[i] = Make(levelNames[i], i, 0, pager.pages[i / 3].transform).AddComponent<tk2dUIExtDemoLevel>();
			items[i].number = i + 1;
		}
		windowLevels.AddComponent<tk2dUIExtDemoWindowLevels>().pager = pager;
		windowLevels.AddComponent<GameDataManager>();
		Engine.Step();
		return items;
	}
}
