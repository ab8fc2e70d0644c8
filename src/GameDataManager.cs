/*
 * Loads saved level records when the object wakes. If the scene is a level, its name is stored in
 * PlayerPrefs as "LAST_LEVEL_PLAYED". In the "LevelsMenu" scene, saved records set the state and
 * stars of matching UI items, the item after the highest completed one is also set, and the pager
 * turns to the page of the last level played. saveLevelInfo and getLevelInfo pass through to the
 * same SaveLoad instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class GameDataManager : MonoBehaviour {

	private SaveLoad saveLoad;
	private tk2dUIExtDemoLevel[] levelUIItems;
	private List<LevelInfo> levelInfo;
	private int higestLevelCompleted;
	private LevelManager lvlManager;
	
	void Awake(){
		saveLoad = new SaveLoad();
		saveLoad.Load();
		lvlManager = new LevelManager();
		levelInfo = saveLoad.getAllLevels();
		
		// "LevelsMenu" itself contains "Level", so it is excluded by name.
		if(!Application.loadedLevelName.Equals("LevelsMenu") && Application.loadedLevelName.Contains("Level")){
			PlayerPrefs.SetString("LAST_LEVEL_PLAYED", Application.loadedLevelName);
		}
		
		if(Application.loadedLevelName.Equals("LevelsMenu")){

			levelUIItems = GetComponentsInChildren<tk2dUIExtDemoLevel>();
			
			// With no saved records, only the first UI item gets SetState(false) and zero stars.
			if(levelInfo.Count == 0){
				tk2dUIExtDemoLevel UIItem = levelUIItems.ElementAt(0);
				UIItem.SetState(false);
				UIItem.SetStars(0);
			}else{

				// A record matches a UI item whose name equals its levelName. The highest matching
				// item number is tracked for the step below.
				foreach(LevelInfo info in levelInfo){
					foreach(tk2dUIExtDemoLevel UIItem in levelUIItems){
						if(UIItem.name.Contains("Level")){
							if(UIItem.name.Equals(info.levelName)){
								UIItem.SetState(false);
								UIItem.SetStars(info.starsEarned);
								if(UIItem.number > higestLevelCompleted){
									higestLevelCompleted = UIItem.number;
								}
							}
						}
					}
				}
				// The item numbered one past the highest completed is then given SetState(false)
				// with 0 stars. For example, records for items 1, 2 and 4 give 5.
				higestLevelCompleted++;
				
				foreach(tk2dUIExtDemoLevel UIItem in levelUIItems){
					if(UIItem.name.Contains("Level")){
						if(UIItem.number == higestLevelCompleted){
							UIItem.SetState(false);
							UIItem.SetStars(0);
						}
					}
				}
			}
			//To automatically select levels window to the page where you are currently at
			
			try{
				GameObject windowLevels = GameObject.Find("WindowLevels");
				tk2dUIExtPager pager = windowLevels.GetComponentInChildren<tk2dUIExtPager>();
				tk2dUIExtDemoWindowLevels levelWindow = windowLevels.GetComponentInChildren<tk2dUIExtDemoWindowLevels>();
				string lastLevelPlayed = PlayerPrefs.GetString("LAST_LEVEL_PLAYED");
				// If no level has been played yet, the pager opens on page 0.
				if (string.IsNullOrEmpty(lastLevelPlayed)){
					levelWindow.pager.SetPage(0);
				}else{
					foreach (tk2dUIExtDemoLevel UIItem in levelUIItems){
						if(UIItem.name.CompareTo(lastLevelPlayed) == 0){
							for(int i = 0; i < pager.pages.Length; i++){
								// The page is found by comparing page names with the name of the
								// parent object of the last-played level's UI item.
								if(pager.pages[i].name.CompareTo(UIItem.transform.parent.name) == 0){
									levelWindow.pager.SetPage(i);
								}
							}
						}
					}
				}
			}catch(PlayerPrefsException){
			}
		}

	}

	/// <summary>
	/// Stores the record and then persists the whole save with Save.
	/// </summary>
	public void saveLevelInfo(LevelInfo info){
		saveLoad.saveSingleLevel(info);
		saveLoad.Save();
	}
	
	public LevelInfo getLevelInfo(string levelName){
		return saveLoad.getSingleLevel(levelName);
	}
}
