/*
 * Builds a grass level in code with a player, two coins, a skeleton with one hit point and an end
 * trigger, then steps it frame by frame with the player running right. The player fires when the
 * skeleton is under 3 units ahead. The loop ends on completion, death or 30 game seconds. It then
 * prints the outcome and saved stars, and builds the levels menu, which empties this scene.
 */
using System;
using UnityEngine;

/// <summary>
/// Does the engine's part for one level: builds "GrassLevel1", runs the player loop, presses the
/// buttons that a player would, and prints what the scripts did; then builds the levels menu.
/// </summary>
public static class Program
{
	public static void Main()
	{
		SceneBuilder.Level("GrassLevel1");
		PlayerControl player = SceneBuilder.Player(0);
		SceneBuilder.Trigger("Coin", "smallCoin", 3, 0.5f, 0.3f);
		SceneBuilder.Trigger("Coin", "smallCoin", 6, 0.5f, 0.3f);
		EnemyScript_Skeleton skeleton = SceneBuilder.Enemy<EnemyScript_Skeleton>("EnemySkeleton", 14, 1);
		skeleton.moveSpeed = 1;
		skeleton.moveDistance = 1;
		SceneBuilder.Trigger("EndGame", "EndGame", 25, 1, 1);
		GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
		GameScript game = camera.GetComponent<GameScript>();

		// The first step gives every script Awake and Start, so their lookups are done before any
		// input is set.
		Engine.Step();
		player.setHorizontal(1);
		// Starting at -1 lets the first shot go at once, since Time.time - shotAt is then at least
		// 1.
		float shotAt = -1;
		while (!game.levelComplete && player.alive && Time.time < 30)
		{
			float ahead = skeleton == null ? 0 : skeleton.transform.position.x - player.transform.position.x;
			// Example: skeleton at x 14, player at 11.5 gives ahead 2.5, so it shoots if the last
			// shot is over 0.5 s old.
			if (ahead > 0 && ahead < 3 && Time.time - shotAt > 0.5f)
			{
				player.triggerShoot();
				shotAt = Time.time;
				Console.WriteLine("{0,5:F2} s  shoot at the skeleton {1:F1} ahead", Time.time, ahead);
			}
			Engine.Step();
		}
		// 150 frames of 0.02 s, so clock-based waits and timed destroys can finish before the
		// results are read.
		Engine.Run(3);

		Console.WriteLine("{0,5:F2} s  player at x {1:F1}, {2}", Time.time, player.transform.position.x, player.alive ? "alive" : "dead");
		Console.WriteLine("coins collected: {0}", camera.GetComponent<ScoreScript>().coins);
		Console.WriteLine("skeleton: {0}", skeleton == null ? "died" : "still standing");
		Console.WriteLine("level complete: {0}, completed window shown: {1}", game.levelComplete, GameObject.Find("WindowCompletedPanel") != null);
		LevelInfo saved = camera.GetComponent<GameDataManager>().getLevelInfo("GrassLevel1");
		Console.WriteLine("stars saved for GrassLevel1: {0} (in {1})", saved == null ? 0 : saved.starsEarned, Application.persistentDataPath);

		// Six names give two pager pages of three items each.
		tk2dUIExtDemoLevel[] items = SceneBuilder.Menu("GrassLevel1", "GrassLevel2", "GrassLevel3", "FlyingLevel1", "FlyingLevel2", "FlyingLevel3");
		tk2dUIExtPager pager = GameObject.Find("Pager").GetComponent<tk2dUIExtPager>();
		Console.WriteLine("levels menu, page {0} shown:", pager.page + 1);
		foreach (tk2dUIExtDemoLevel item in items)
		{
			Console.WriteLine("  {0,-13} {1,-8} {2} star(s)", item.name, item.locked ? "locked" : "unlocked", item.stars);
		}
	}
}
