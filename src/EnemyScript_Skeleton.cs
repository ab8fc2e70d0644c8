/*
 * Runs one patrolling enemy. Each physics step it walks back and forth within moveDistance of its
 * starting x, jumps when a pooled rocket comes within 2 units, and laughs on a loop near a dead
 * player. Hurt, called from elsewhere, removes hit points and plays hurt or death clips. The field
 * playDelay is a shared countdown: while it is positive the walk animation is not restarted, so
 * hurt, death and laugh clips can play out. After death the same countdown sets how long the
 * object lives before FixedUpdate destroys it.
 */
using UnityEngine;

public class EnemyScript_Skeleton : MonoBehaviour {
	private Transform playerTransform;
	private PlayerControl playerControl;
	private bool isAlive = true;
	private float distanceFromPlayer;
	private float distanceFromRocket;
	private bool isMovingRight = true;
	/// <summary>
	/// Seconds left before the walk animation may restart. It is set to 0.8 by a hit, 2.5 by a
	/// laugh and 2.8 by death.
	/// </summary>
	private float playDelay;
	public int hitPoints;
	private float attackDelay;
	private string[] hitAnimations;
	private float nextJumpTime;
	/// <summary>
	/// Patrol bounds are startingX ± moveDistance. For example, with startingX 10 and moveDistance
	/// 3, the skeleton turns left once x passes 13 and turns right once x drops below 7.
	/// </summary>
	private float startingX;
	public float moveSpeed;
	public float moveDistance;
	private Animation anim;
	private bool setJump;
	private Transform skeletonTransform;
	private GameObject ObjectPool;
	public AudioClip[] deathClips;	
	public AudioClip[] laughClips;
	public AudioClip[] hurtClips;
	public AudioClip[] jumpClips;

	void Start () {
		playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		anim = GetComponentInChildren<Animation>();
		skeletonTransform = GetComponentInChildren<Animation>().transform;
		startingX = transform.position.x;
		ObjectPool = GameObject.Find("ObjectPool");
		playerControl = playerTransform.GetComponent<PlayerControl>();
	}
	
	void FixedUpdate(){
		distanceFromPlayer = Vector3.Distance(transform.position, playerTransform.position);
		// All three timers count down by the step time. Setting one to a positive value starts a
		// cooldown, and the timer becomes ready once it goes below zero.
		playDelay -= Time.deltaTime;
		attackDelay -= Time.deltaTime;
		nextJumpTime -= Time.deltaTime;

		if(playDelay < 0 && isAlive && playerControl.alive){
			anim["skeleton_walk"].speed = 2;
			anim.Play("skeleton_walk");
		}
		
		// Once the player is dead and within 10 units, a random laugh clip plays and the model
		// turns to 180°. Resetting playDelay to 2.5 makes this repeat every 2.5 s with a new clip.
		if(!playerControl.alive && playDelay < 0 && isAlive && distanceFromPlayer < 10){
			int index = Random.Range(0, laughClips.Length);
			AudioSource.PlayClipAtPoint(laughClips[index], transform.position);
			skeletonTransform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
			anim["skeleton_laugh"].wrapMode = WrapMode.Loop;
			anim.Play("skeleton_laugh");
			playDelay = 2.5f;
		}
		
		// Only the x velocity is replaced and y is kept, so gravity and jump force still act. The
		// 120° and 240° rotations turn the model to face its direction of travel.
		if(isMovingRight && isAlive && playerControl.alive){
			GetComponent<Rigidbody2D>().velocity = new Vector2(moveSpeed, GetComponent<Rigidbody2D>().velocity.y);
			skeletonTransform.localRotation = Quaternion.Euler(new Vector3(0, 120, 0));
			if(transform.position.x > (startingX + moveDistance)){
				isMovingRight = false;
			}
		}
		
		if(!isMovingRight && isAlive && playerControl.alive){
			GetComponent<Rigidbody2D>().velocity = new Vector2((-1*moveSpeed), GetComponent<Rigidbody2D>().velocity.y);
			skeletonTransform.localRotation = Quaternion.Euler(new Vector3(0, 240, 0));
			if(transform.position.x < (startingX - moveDistance)){
				isMovingRight = true;
			}
		}
		
		// Checks pooled children named "Rocket(Clone)". Any one closer than 2 units sets setJump,
		// and jump() clears it. The 0.8 s nextJumpTime prevents repeated jumps.
		if(nextJumpTime < 0 && ObjectPool.transform.childCount > 0 && isAlive && playerControl.alive){
			foreach (Transform child in ObjectPool.transform) {
				if(child.name.CompareTo("Rocket(Clone)") == 0){
					distanceFromRocket = Vector3.Distance(transform.position, child.position);
					if(distanceFromRocket < 2){
						setJump = true;
					}
				}
			}
			if(setJump){
				jump();
			}
		}
		
		// After death this waits out the 2.8 s that Hurt set, so the die animation finishes before
		// the object is removed.
		if(!isAlive && playDelay < 0){
			Destroy(this.gameObject);
		}
		
	}
	
	/// <summary>
	/// Each call while alive removes one hit point. With hitPoints 2, the first call leaves 1 and
	/// plays a hurt clip with a 0.8 s hold. The second call reaches 0 and runs the death branch.
	/// Any later calls do nothing because isAlive is false.
	/// </summary>
	public void Hurt(){
		if(isAlive){
			hitPoints--;
			if(hitPoints > 0){
				int index = Random.Range(0, hurtClips.Length);
				AudioSource.PlayClipAtPoint(hurtClips[index], transform.position);
				anim["skeleton_hit_front"].speed = .5f;
				anim.Play("skeleton_hit_front");
				playDelay = .8f;
			}else{
				anim["skeleton_die"].speed = 1;
				anim.Play("skeleton_die");
				int index = Random.Range(0, deathClips.Length);
				AudioSource.PlayClipAtPoint(deathClips[index], transform.position);
				playDelay = 2.8f;
				isAlive = false;
				// On death, every CircleCollider2D on this object is set as a non-trigger
				// collider.
				CircleCollider2D[] circleColliderArr = GetComponents<CircleCollider2D>();
				foreach(CircleCollider2D collider in circleColliderArr){
					collider.isTrigger = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Plays a random jump clip and pushes the body upward with a force of 500. nextJumpTime 0.8
	/// blocks another jump during that time, and setJump is cleared so the next jump needs a new
	/// rocket check.
	/// </summary>
	void jump(){
		int index = Random.Range(0, jumpClips.Length);
		AudioSource.PlayClipAtPoint(jumpClips[index], transform.position);
		GetComponent<Rigidbody2D>().AddForce(new Vector3(0, 500, 0));
		nextJumpTime = .8f;
		setJump = false;
	}
	
}
