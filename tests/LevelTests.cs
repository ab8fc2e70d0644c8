/*
 * Covers the level catalogue, the end of a level, star scoring, saving and reloading progress, the
 * level menu and pausing. Scene tests build a level with Level() and step once so its components
 * start. They then drive ScoreScript, EndLevel1 and GameDataManager on the main camera. Menu tests
 * build tk2dUIExtDemoLevel items with SceneBuilder.Menu and read their stars and locks from what
 * was saved. Each test starts from its own empty save folder and cleared PlayerPrefs, which
 * SceneTest sets up.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
	[Fact]
	public void CatalogueMapsIdsToScenesAndScores()
	{
		LevelManager levels = new LevelManager();
		// Ids 0 to 15 round-trip through their names. An unknown name gives -1, while an unknown
		// id throws KeyNotFoundException in both id lookups.
		for (int id = 0; id <= 15; id++) Assert.Equal(id, levels.getLevelID(levels.getLevelName(id)));
		Assert.Equal("FlyingLevel1", levels.getLevelName(3));
		Assert.Equal(7200, levels.get3StarScore(0));
		Assert.Equal(6500, levels.get3StarScore(15));
		Assert.Equal(-1, levels.getLevelID("Nowhere"));
		Assert.Throws<KeyNotFoundException>(() => levels.getLevelName(16));
		Assert.Throws<KeyNotFoundException>(() => levels.get3StarScore(-1));
	}

	[Fact]
	public void ReachingTheEndCompletesTheLevelAndSavesItsStars()
	{
		PlayerControl player = Level();
		SceneBuilder.Trigger("Gem", "blueGem", 1, 0.5f, 0.3f);
		SceneBuilder.Trigger("EndGame", "EndGame", 3, 0.5f, 0.5f);
		// 44 coins plus the one gem collected on the way make 2 stars.
		Camera.GetComponent<ScoreScript>().coins = 44;
		Engine.Step();
		Assert.False(Shown("WindowCompletedPanel"));
		player.setHorizontal(1);
		// Running right for 2 seconds at up to 5 units per second carries the player past the gem
		// at x 1 and into the end trigger at x 3.
		Engine.Run(2);

		Assert.True(player.atEnd);
		Assert.True(Camera.GetComponent<GameScript>().levelComplete);
		Assert.True(Shown("WindowCompletedPanel"));
		// At the end the player's Speed is zeroed, the completed window is shown, and the next
		// menu item unlocks.
		Assert.Equal(0, player.GetComponent<Animator>().GetFloat("Speed"));
		tk2dUIExtDemoLevel[] menu = SceneBuilder.Menu("GrassLevel1", "GrassLevel2");
		Assert.Equal(2, menu[0].stars);
		Assert.False(menu[1].locked);
	}

	[Theory]
	[InlineData(72, 0, 3)]
	[InlineData(23, 5, 2)]
	[InlineData(47, 0, 1)]
	public void StarsComeFromTheScoreAgainstTheThreeStarScore(int coins, int blueGems, int stars)
	{
		Level();
		Engine.Step();
		Camera.GetComponent<ScoreScript>().coins = coins;
		Camera.GetComponent<ScoreScript>().blueGems = blueGems;
		// EndLevel is called directly, so the stars come from the score alone, with no end trigger
		// involved.
		Camera.GetComponent<EndLevel1>().EndLevel();
		Assert.Equal(stars, Camera.GetComponent<GameDataManager>().getLevelInfo("GrassLevel1").starsEarned);
	}

	[Fact]
	public void ABetterSavedResultIsKeptAndAWorseOneReplaced()
	{
		Level("DirtLevel1");
		Engine.Step();
		GameDataManager data = Camera.GetComponent<GameDataManager>();
		data.saveLevelInfo(new LevelInfo { levelName = "DirtLevel1", starsEarned = 3 });
		// Ending with 0 coins is worse than the saved 3 stars, so the saved 3 stay.
		Camera.GetComponent<EndLevel1>().EndLevel();
		Assert.Equal(3, data.getLevelInfo("DirtLevel1").starsEarned);

		data.saveLevelInfo(new LevelInfo { levelName = "DirtLevel1", starsEarned = 1 });
		Camera.GetComponent<ScoreScript>().coins = 45;
		// After the saved result is lowered to 1, ending with 45 coins records 3 stars for
		// DirtLevel1.
		Camera.GetComponent<EndLevel1>().EndLevel();
		Assert.Equal(3, data.getLevelInfo("DirtLevel1").starsEarned);
	}

	[Fact]
	public void SavedProgressIsReadBackByALaterSceneAndALaterRun()
	{
		// A SaveLoad loaded from the empty folder lists no levels and returns null for a level it
		// does not hold.
		SaveLoad fresh = new SaveLoad();
		fresh.Load();
		Assert.Empty(fresh.getAllLevels());
		Assert.Null(fresh.getSingleLevel("GrassLevel2"));

		Level("GrassLevel2");
		Engine.Step();
		GameDataManager data = Camera.GetComponent<GameDataManager>();
		data.saveLevelInfo(new LevelInfo { levelName = "GrassLevel2", starsEarned = 1 });
		// A second save of the same level leaves one entry with 2 stars, which is why the later
		// run counts 2 levels rather than 3.
		data.saveLevelInfo(new LevelInfo { levelName = "GrassLevel2", starsEarned = 2 });
		data.saveLevelInfo(new LevelInfo { levelName = "GrassLevel3", starsEarned = 1 });
		// Loading another scene drops the old objects, including the player. The stars read in the
		// new scene therefore have to come back from storage.
		Application.LoadLevel("GrassLevel3");
		Engine.Step();
		Assert.Equal("GrassLevel3", Application.loadedLevelName);
		Assert.Null(GameObject.Find("Player"));

		Level("GrassLevel3");
		Engine.Step();
		Assert.Equal(2, Camera.GetComponent<GameDataManager>().getLevelInfo("GrassLevel2").starsEarned);
		SaveLoad laterRun = new SaveLoad();
		laterRun.Load();
		Assert.Equal(2, laterRun.getAllLevels().Count);
	}

	[Fact]
	public void LevelsMenuWithoutSavesUnlocksOnlyTheFirstItem()
	{
		tk2dUIExtDemoLevel[] items = SceneBuilder.Menu("GrassLevel1", "GrassLevel2", "GrassLevel3", "FlyingLevel1");
		Assert.False(items[0].locked);
		Assert.Equal(0, items[0].stars);
		// The range items[1..] covers every item after the first.
		Assert.All(items[1..], item => Assert.True(item.locked));
		Assert.Equal(0, GameObject.Find("Pager").GetComponent<tk2dUIExtPager>().page);
	}

	[Fact]
	public void LevelsMenuShowsSavedLevelsUnlocksTheNextAndOpensOnTheLastPlayedPage()
	{
		Level("FlyingLevel1");
		Engine.Step();
		Assert.Equal("FlyingLevel1", PlayerPrefs.GetString("LAST_LEVEL_PLAYED"));
		Camera.GetComponent<GameDataManager>().saveLevelInfo(new LevelInfo { levelName = "GrassLevel1", starsEarned = 3 });
		Camera.GetComponent<GameDataManager>().saveLevelInfo(new LevelInfo { levelName = "GrassLevel2", starsEarned = 2 });

		tk2dUIExtDemoLevel[] items = SceneBuilder.Menu("GrassLevel1", "GrassLevel2", "GrassLevel3", "FlyingLevel1", "FlyingLevel2");
		Assert.Equal(new[] { 3, 2, 0, 0, 0 }, System.Array.ConvertAll(items, item => item.stars));
		// Only the level after the last saved one unlocks: GrassLevel3 opens, while FlyingLevel1
		// and FlyingLevel2 stay locked.
		Assert.Equal(new[] { false, false, false, true, true }, System.Array.ConvertAll(items, item => item.locked));
		// The pager opens on page 1 because the last played level is FlyingLevel1, the fourth
		// item. Building the menu leaves that preference unchanged.
		Assert.Equal(1, GameObject.Find("Pager").GetComponent<tk2dUIExtPager>().page);
		Assert.Equal("FlyingLevel1", PlayerPrefs.GetString("LAST_LEVEL_PLAYED"));
	}

	[Fact]
	public void OnlyLevelScenesAreRecordedAsTheLastPlayed()
	{
		// IntroScene is not a level scene, so entering it records nothing under LAST_LEVEL_PLAYED.
		Level("IntroScene");
		Engine.Step();
		Assert.Equal("", PlayerPrefs.GetString("LAST_LEVEL_PLAYED"));
	}

	[Fact]
	public void PauseTogglesThePauseWindowAndStopsTheTimers()
	{
		Level();
		Engine.Step();
		buttonScript_Pause button = GameObject.Find("ButtonOvalPause").GetComponentInChildren<buttonScript_Pause>();
		button.pauseGame();
		Assert.True(Shown("WindowPausedPanel"));
		// Pausing stops the clock: Time.time does not move during a second of Run. It moves again
		// after the second pauseGame call.
		float pausedAt = Time.time;
		Engine.Run(1);
		Assert.Equal(pausedAt, Time.time);

		button.pauseGame();
		Assert.False(Shown("WindowPausedPanel"));
		Engine.Run(1);
		Assert.True(Time.time > pausedAt + 0.9f);
	}

	[Fact]
	public void PauseIsRefusedOnceTheLevelIsComplete()
	{
		Level();
		// The end trigger at the player's own position completes the level within 0.1 seconds.
		// After that, pauseGame neither opens the window nor changes timeScale from 1.
		SceneBuilder.Trigger("EndGame", "EndGame", 0, 0.5f, 0.5f);
		Engine.Run(0.1f);
		GameObject.Find("ButtonOvalPause").GetComponentInChildren<buttonScript_Pause>().pauseGame();
		Assert.False(Shown("WindowPausedPanel"));
		Assert.Equal(1, Time.timeScale);
	}
}
