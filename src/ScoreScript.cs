using UnityEngine;

/// <summary>
/// On the "MainCamera"; PlayerControl counts the pickups into it.
/// </summary>
public class ScoreScript : MonoBehaviour {
	public int coins;
	public int blueGems;
}
