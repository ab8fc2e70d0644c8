/*
 * Controls level-wide pause. Each window is hidden or shown by toggling its direct children, and
 * pausing sets Time.timeScale between 0 and 1. Pausing is ignored once levelComplete is set.
 */
using UnityEngine;

public class GameScript : MonoBehaviour {
	
	public bool paused;
	private GameObject windowCompleted;
	private GameObject windowPaused;
	public bool levelComplete;
	
	// Use this for initialization
	void Start () {
		windowCompleted = GameObject.Find("WindowCompleted");
		showObject(windowCompleted, false);
		windowPaused = GameObject.Find("WindowPaused");
		showObject(windowPaused, false);
		// Time.timeScale is global and survives scene loads, so each scene starts running here.
		Time.timeScale = 1;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void pauseGame(){
		if(!levelComplete){
			if(!paused){
				showObject(windowPaused, true);
				Time.timeScale = 0;
				paused = true;
			}else{
				showObject(windowPaused, false);
				Time.timeScale = 1;
				paused = false;
			}
		}
	}
	
	/// <summary>
	/// Only direct children change state. The window object itself stays active.
	/// </summary>
	public void showObject(GameObject gameObj, bool visible){
		for(int i = 0; i < gameObj.transform.childCount; i++){
			gameObj.transform.GetChild(i).gameObject.SetActive(visible);
		}
	}
}
