/// <summary>
/// One finished level as it is saved: its scene name and the stars earned there.
/// </summary>
[System.Serializable]
public class LevelInfo {
	public string levelName;
	public int starsEarned;
}
