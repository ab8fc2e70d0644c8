/*
 * Holds a fixed table of 16 levels. Two dictionaries share keys 0–15: one maps each id to a scene
 * name and the other to a score value.
 */
using System;
using System.Collections.Generic;

public class LevelManager {

	private Dictionary<int, string> levels;
	private Dictionary<int, int> scores;
	
	public LevelManager(){
		levels = new Dictionary<int, string>();
		scores = new Dictionary<int, int>();
		
		levels.Add(0, "GrassLevel1"); scores.Add(0, 7200);
		levels.Add(1, "GrassLevel2"); scores.Add(1, 6000);
		levels.Add(2, "GrassLevel3"); scores.Add(2, 6000);

		levels.Add(3, "FlyingLevel1"); scores.Add(3, 4500);
		levels.Add(4, "FlyingLevel2"); scores.Add(4, 6500);
		levels.Add(5, "FlyingLevel3"); scores.Add(5, 7500);
		levels.Add(6, "FlyingLevel4"); scores.Add(6, 6500);

		levels.Add(7, "DirtLevel1"); scores.Add(7, 4500);
		levels.Add(8, "DirtLevel2"); scores.Add(8, 5000);
		levels.Add(9, "DirtLevel3"); scores.Add(9, 6000);
		levels.Add(10, "DirtLevel4"); scores.Add(10, 6000);
		levels.Add(11, "DirtLevel5"); scores.Add(11, 6500);

		levels.Add(12, "AlienAbduction"); scores.Add(12, 4000);
		levels.Add(13, "AlienLevel1"); scores.Add(13, 5000);
		levels.Add(14, "AlienLevel2"); scores.Add(14, 5000);
		levels.Add(15, "AlienLevel3"); scores.Add(15, 6500);
	}
	
	/// <summary>
	/// Scans every key and returns the id whose name matches, or -1 if none does. For example,
	/// "DirtLevel1" returns 7.
	/// </summary>
	public int getLevelID(string levelName){
		int levelID = -1;
		List<int> keyCollection = new List<int>(levels.Keys);
		foreach(int key in keyCollection){
			if(levels[key].Equals(levelName)){
				levelID = key;
			}
		}
		return levelID;
	}
	
	/// <summary>
	/// An id that is not in the table, including -1 from getLevelID, makes the dictionary indexer
	/// throw KeyNotFoundException.
	/// </summary>
	public string getLevelName(int levelID){
		return levels[levelID];
	}
	
	/// <summary>
	/// Returns the score value for a level id. It throws in the same way as above for an unknown
	/// id.
	/// </summary>
	public int get3StarScore(int levelID){
		return scores[levelID];
	}
	
}
