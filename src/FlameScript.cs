/*
 * Cycles a flame jet on and off. The particle emission, the damage collider and any looping audio
 * are switched together, and they only start while the player is within 10 units and less than 6
 * units apart vertically.
 */
using UnityEngine;

public class FlameScript : MonoBehaviour {
	private Transform playerTransform;
	private float distanceFromPlayer;
	public float flameLength;
	private float _flameLength;
	public float waitTime;
	private float _waitTime;
	public float startWait;
	private BoxCollider2D colider;
	private bool isBurning;
	
	// Use this for initialization
	void Start () {
		playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		// The inspector values are kept here because flameLength and waitTime themselves are used
		// as live countdowns.
		_flameLength = flameLength;
		_waitTime = waitTime;
		colider = GetComponentInChildren<BoxCollider2D>();
		gameObject.particleSystem.enableEmission = false;
		colider.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void FixedUpdate(){
		distanceFromPlayer = Vector3.Distance(transform.position, playerTransform.position);
		if(distanceFromPlayer < 10){
			// The start delay only counts down while the player is nearby. flameLength and
			// waitTime count down at all times.
			startWait -= Time.deltaTime;
		}
		flameLength -= Time.deltaTime;
		waitTime -= Time.deltaTime;
		if(startWait < 0){
			if(flameLength > 0 && !isBurning && distanceFromPlayer < 10){
				if(Mathf.Abs(transform.position.y - playerTransform.position.y) < 6){
					gameObject.particleSystem.enableEmission = true;
					colider.enabled = true;
					isBurning = true;
					if(audio.clip != null){
						audio.Play();
					}
				}				
			}
			
			if(flameLength < 0 && isBurning){
				gameObject.particleSystem.enableEmission = false;
				colider.enabled = false;
				isBurning = false;
				if(audio.clip != null){
					audio.Stop();
				}
			}
			
			if(waitTime < 0 && flameLength < 0){
				flameLength = _flameLength;
				// After the reset the flame burns for _flameLength seconds and stays off for
				// _waitTime seconds. For example, with 2 and 3, waitTime becomes 5, so there are 2
				// s of flame and then 3 s of pause.
				waitTime = _waitTime + _flameLength;
			}
		}
		
		
	}
}
