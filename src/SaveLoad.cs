using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Keeps the saved LevelInfo list in a file in Application.persistentDataPath, so every scene and every
/// later run reads back what was saved.
/// </summary>
public class SaveLoad {

	private List<LevelInfo> savedLevels = new List<LevelInfo>();
	private XmlSerializer serializer = new XmlSerializer(typeof(List<LevelInfo>));

	private string savePath(){
		return Path.Combine(Application.persistentDataPath, "savedLevels.xml");
	}

	/// <summary>
	/// With no save file yet the list stays empty.
	/// </summary>
	public void Load(){
		if(File.Exists(savePath())){
			using(FileStream file = File.OpenRead(savePath())){
				savedLevels = (List<LevelInfo>)serializer.Deserialize(file);
			}
		}
	}

	public void Save(){
		Directory.CreateDirectory(Application.persistentDataPath);
		using(FileStream file = File.Create(savePath())){
			serializer.Serialize(file, savedLevels);
		}
	}

	public List<LevelInfo> getAllLevels(){
		return savedLevels;
	}

	/// <summary>
	/// Replaces the entry with the same levelName, or adds one.
	/// </summary>
	public void saveSingleLevel(LevelInfo info){
		int index = savedLevels.FindIndex(level => level.levelName == info.levelName);
		if(index >= 0){
			savedLevels[index] = info;
		}else{
			savedLevels.Add(info);
		}
	}

	/// <summary>
	/// Null when the level has not been saved.
	/// </summary>
	public LevelInfo getSingleLevel(string levelName){
		return savedLevels.Find(level => level.levelName == levelName);
	}
}
