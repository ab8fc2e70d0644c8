using UnityEngine;

/// <summary>
/// On the "MainCamera"; PlayerControl calls EndLevel when the player reaches "EndGame".
/// </summary>
public class EndLevel1 : MonoBehaviour {

	/// <summary>
	/// Shows the completed window and saves the level's stars unless more are saved already. A coin is
	/// worth 100 and a blue gem 500, against the level's 3-star score: 3 stars at or above it, 2 from
	/// two thirds of it, else 1.
	/// </summary>
	public void EndLevel(){
		GetComponent<GameScript>().showObject(GameObject.Find("WindowCompleted"), true);

		ScoreScript score = GetComponent<ScoreScript>();
		int points = score.coins * 100 + score.blueGems * 500;
		LevelManager lvlManager = new LevelManager();
		int threeStarScore = lvlManager.get3StarScore(lvlManager.getLevelID(Application.loadedLevelName));
		int stars = 1;
		if(points >= threeStarScore){
			stars = 3;
		}else if(points * 3 >= threeStarScore * 2){
			stars = 2;
		}

		GameDataManager gameData = GetComponent<GameDataManager>();
		LevelInfo saved = gameData.getLevelInfo(Application.loadedLevelName);
		if(saved == null || saved.starsEarned <= stars){
			LevelInfo info = new LevelInfo();
			info.levelName = Application.loadedLevelName;
			info.starsEarned = stars;
			gameData.saveLevelInfo(info);
		}
	}
}
