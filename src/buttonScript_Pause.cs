using UnityEngine;

/// <summary>
/// On a child of "ButtonOvalPause"; the on-screen pause button, and PlayerControl after a death, call
/// pauseGame.
/// </summary>
public class buttonScript_Pause : MonoBehaviour {

	public void pauseGame(){
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameScript>().pauseGame();
	}
}
