/*
 * Drives an enemy that runs a three-leg lunge coroutine whenever the object tagged Player comes
 * within 8 units, then returns to its start point. FixedUpdate polls the distance and starts the
 * coroutine, and the isAttacking flag stops a second copy from starting. Hurt counts down hit
 * points. On death it clears isAlive and sets a one-second playDelay, which FixedUpdate counts
 * down before destroying the object and spawning any drop item.
 */
using UnityEngine;
using System.Collections;

public class EnemyScript_AlienTriPod : MonoBehaviour {
	
	private Transform playerTransform;
	private float distanceFromPlayer;
	private float playDelay;
	private float startingX;
	private float startingY;
	
	public float moveSpeed;
	public int hitPoints;
	public GameObject dropItem;
	
	public AudioClip[] attackClips;
	public AudioClip hurtClips;
	public AudioClip deathClips;
	
	private bool isAttacking;
	private bool isAlive = true;
	
	// Use this for initialization
	void Start () {
		animation["attack"].wrapMode = WrapMode.Loop;
		animation["hit"].wrapMode = WrapMode.Loop;
		animation.Play("attack");
		
		playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		
		// The start x and y are the home point the final attack leg returns to, with z taken as 0.
		startingX = this.transform.position.x;
		startingY = this.transform.position.y;
	}
	
	void FixedUpdate () {
		
		distanceFromPlayer = Vector3.Distance(this.transform.position, playerTransform.position);
		// This only matters after death: Hurt sets it to 1, so removal comes about one second
		// later.
		playDelay -= Time.deltaTime;
		
		if(!isAttacking && isAlive == true){
			animation.Play("attack");
		}
		
		
		if(!isAttacking && distanceFromPlayer < 8 && isAlive == true){
			// isAttacking is set on the coroutine's first line, so later FixedUpdate calls won't
			// start another copy while this one runs.
			StartCoroutine("attack");
		}
		
		if(!isAlive){
			if(playDelay < 0){
				Destroy(gameObject);
				enabled = false;
				
				if(dropItem != null){
					// The drop item appears 0.5 units above the enemy.
					Instantiate(dropItem, new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z), Quaternion.Euler(new Vector3(0,0,0)));	
				}
			}
		}
	
		
	}
	
	
	/// <summary>
	/// Each leg's target is captured when that leg begins. The legs go across to the player's x at
	/// the enemy's own height, then onto the player's position, then home.
	/// </summary>
	IEnumerator attack () {
		
		isAttacking = true;
		animation.Play("hit");
		
		Vector3 attackPosition = Vector3.zero;
		
		// attackClips needs at least two entries; index 1 plays at the second leg.
		AudioSource.PlayClipAtPoint(attackClips[0], this.transform.position);
		
		if(playerTransform.position.x < this.transform.position.x){
			this.transform.localRotation = Quaternion.Euler(new Vector3(0,240,0));
			attackPosition = new Vector3(playerTransform.position.x, this.transform.position.y, 0);
		}
		
		if(playerTransform.position.x > this.transform.position.x){
			this.transform.localRotation = Quaternion.Euler(new Vector3(0,120,0));
			attackPosition = new Vector3(playerTransform.position.x, this.transform.position.y, 0);
		}
		
		float startTime = Time.time;
		float journeyLength = Vector3.Distance(this.transform.position, attackPosition);
		
		// A death from Hurt ends any leg early through isAlive.
		while (Vector3.Distance(this.transform.position, attackPosition) > 0.2f && isAlive == true) { 
			float distCovered = (Time.time - startTime) * moveSpeed;
			float fracJourney = distCovered / journeyLength;
			// Lerp starts from the current position, so the steps shrink near the target. The
			// fraction grows with time: moveSpeed 2 and journeyLength 4 give 0.5 after 1 s and 1
			// after 2 s, which lands on the target.
			this.transform. position = Vector3.Lerp (this.transform.position, attackPosition, fracJourney);
			yield return null;
		}
		
		
		attackPosition = new Vector3(playerTransform.position.x, playerTransform.position.y, 0);
		
		startTime = Time.time;
		journeyLength = Vector3.Distance(this.transform.position, attackPosition);
		AudioSource.PlayClipAtPoint(attackClips[1], this.transform.position);
		
		while (Vector3.Distance(this.transform.position, attackPosition) > 0.2f && isAlive == true) { 
			float distCovered = (Time.time - startTime) * moveSpeed;
			float fracJourney = distCovered / journeyLength;
			this.transform. position = Vector3.Lerp (this.transform.position, attackPosition, fracJourney);
			yield return null;
		}
		
		
		attackPosition = new Vector3(startingX, startingY, 0);
		
		startTime = Time.time;
		journeyLength = Vector3.Distance(this.transform.position, attackPosition);
		
		while (Vector3.Distance(this.transform.position, attackPosition) > 0.2f && isAlive == true) { 
			float distCovered = (Time.time - startTime) * moveSpeed;
			float fracJourney = distCovered / journeyLength;
			this.transform. position = Vector3.Lerp (this.transform.position, attackPosition, fracJourney);
			yield return null;
		}
		
		yield return new WaitForSeconds(1);
		isAttacking = false;

	}
	
	public void Hurt(){
		if(isAlive == true){
			
			// With hitPoints 3, the third call kills; calls after death do nothing.
			hitPoints--;
			
			if(hitPoints > 0){
				AudioSource.PlayClipAtPoint(hurtClips, this.transform.position);
			}
			
			else {
				AudioSource.PlayClipAtPoint(deathClips, this.transform.position);
				animation["escape"].speed = 1;
				animation.Play("escape");
				playDelay = 1;
				isAlive = false;
				
				BoxCollider2D[] cols = GetComponents<BoxCollider2D> (); 
		
				foreach(BoxCollider2D c in cols ){
					c.isTrigger = false;
				}
				
			}
		}
	}
	
}
