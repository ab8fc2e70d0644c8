/*
 * Plays its audio while a collider tagged "Player" is inside the trigger and stops it on exit.
 * Nothing happens if no clip is set.
 */
using UnityEngine;

public class LavaSoundZone : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	void OnTriggerEnter2D(Collider2D col){
		if(col.tag.CompareTo("Player") == 0 && audio.clip != null){
			audio.Play();
		}
	}
	
	void OnTriggerExit2D(Collider2D col){
		if(col.tag.CompareTo("Player") == 0 && audio.clip != null){
			audio.Stop();
		}
	}
}
