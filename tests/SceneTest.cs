using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The stand-in's scene and clock are global: each test builds a scene of its own, with its own save
/// folder and preferences.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected SceneTest()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "platformer-tests", Guid.NewGuid().ToString());
		PlayerPrefs.DeleteAll();
	}

	public void Dispose()
	{
		if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
	}

	/// <summary>The common scene: camera, windows, pause button, pool, floor and the player at x.</summary>
	protected static PlayerControl Level(string sceneName = "GrassLevel1", float x = 0, bool flying = false)
	{
		SceneBuilder.Level(sceneName);
		return SceneBuilder.Player(x, flying);
	}

	protected static GameObject Camera { get { return GameObject.FindGameObjectWithTag("MainCamera"); } }

	protected static bool Shown(string name) { return GameObject.Find(name) != null; }

	protected static int Played(AudioClip[] clips) { return Engine.oneShots.FindAll(c => Array.IndexOf(clips, c) >= 0).Count; }
}
