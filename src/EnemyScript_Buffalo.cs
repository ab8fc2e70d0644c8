/*
 * Drives a ground enemy that patrols within moveDistance of startingX, throws barrels at the
 * player on a random timer, jumps away from nearby rockets and taunts when the player dies.
 * playDelay is a shared pause: an attack sets it to 1, a taunt to 3 and death to 2. Patrol and the
 * walk animation resume only once it drops below zero. randomAttackTime counts down to attack,
 * which redraws it. Hurt ends in a two-second death animation, after which FixedUpdate destroys
 * the object and spawns dropItem.
 */
using UnityEngine;

public class EnemyScript_Buffalo : MonoBehaviour 
{
	private Transform playerTransform;
	private PlayerControl playerControl;
	private float distanceFromPlayer;
	private float distanceFromRocket;
	private float playDelay;
	private float attackDelay;
	private float nextJumpTime;
	private bool isAttacking;
	private float randomAttackTime;

	public int hitPoints;
	private string[] hitAnimations;

	private float startingX;
	public float moveSpeed;
	public float moveDistance;

	private Animation anim;

	private Transform OrcTransform;

	public GameObject dropItem;	
	public Rigidbody2D barrel;

	public AudioClip[] attackClips;
	public AudioClip[] deathClips;
	public AudioClip[] laughClips;
	public AudioClip[] hurtClips;
	public AudioClip[] jumpClips;
	private GameObject ObjectPool;

	private bool isAlive = true;
	private bool isMovingRight = true;

	void Start ()
	{
		playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		playerControl = playerTransform.GetComponent<PlayerControl>();
		anim = GetComponentInChildren<Animation>();
		startingX = transform.position.x;
		ObjectPool = GameObject.Find("ObjectPool");
		// Both bounds are ints, so this picks a whole number of seconds from 3 to 7.
		randomAttackTime = Random.Range(3,8);
	}

	void FixedUpdate()
	{
		distanceFromPlayer = Vector3.Distance(transform.position,playerTransform.position);

		playDelay -= Time.deltaTime;
		attackDelay -= Time.deltaTime;
		nextJumpTime -= Time.deltaTime;

		if(playDelay < 0 && isAlive && !isAttacking && playerControl.alive)
		{
			anim["buffalo_walk"].speed = 1;
			anim.Play("buffalo_walk");
		}

		if(isMovingRight && isAlive && !isAttacking && playerControl.alive && playDelay < 0)
		{
			rigidbody2D.velocity = new Vector2(moveSpeed, rigidbody2D.velocity.y);
			transform.localRotation = Quaternion.Euler(new Vector3(0,90,0));

			// The check follows the move here and in the left branch, so the buffalo may pass a
			// bound by one step before turning.
			if(transform.position.x > startingX + moveDistance)
			{
				isMovingRight = false;
			}
		}
		
		if(!isMovingRight && isAlive && !isAttacking && playerControl.alive && playDelay < 0)
		{
			rigidbody2D.velocity = new Vector2(-1*moveSpeed, rigidbody2D.velocity.y);
			transform.localRotation = Quaternion.Euler(new Vector3(0,270,0));

			if(transform.position.x < startingX - moveDistance)
			{
				isMovingRight = true;
			}
		}
		// Uses <= so the body is removed as soon as the two-second death pause runs out. Destroy
		// is deferred to the end of the frame, so the drop still spawns at this position.
		if(!isAlive && playDelay <= 0)
		{
			Destroy(gameObject);
			enabled = false;
			if(dropItem != null)
			{
				Instantiate(dropItem, new Vector3(transform.position.x,transform.position.y+0.5f, transform.position.z), Quaternion.Euler(new Vector3(0,0,0)));
			}			

		}

		randomAttackTime -= Time.deltaTime;
		// The timer keeps running while the player is out of range, so the first step within 10
		// units after it expires triggers an attack.
		if(randomAttackTime <= 0 && playerControl.alive && distanceFromPlayer < 10 && isAlive)
		{
		attack();
		}

		// Each taunt resets playDelay to 3, so while the player stays dead the taunt and laugh
		// repeat every three seconds and patrol stays paused.
		if(!playerControl.alive && playDelay < 0 && isAlive && distanceFromPlayer < 10)
		{
			transform.localRotation = Quaternion.Euler(new Vector3(0,180,0));
			anim["buffalo_taunt"].wrapMode = WrapMode.Loop;
			anim.Play("buffalo_taunt");

			int index = Random.Range(0,laughClips.Length);
			AudioSource.PlayClipAtPoint(laughClips[index],transform.position);

			playDelay = 3;
		}

		// A rocket clone within 2 units triggers jump, whose 2.7-second nextJumpTime stops these
		// checks until it runs out.
		if(nextJumpTime < 0 && ObjectPool.transform.childCount > 0 && playerControl.alive && isAlive)
		{
			foreach(Transform child in ObjectPool.transform)  
			{ 
				if(child.name.CompareTo("Rocket(Clone)") == 0)
				{
					distanceFromRocket = Vector3.Distance(transform.position,child.position);
					if(distanceFromRocket < 2)
					{
						jump();
					}
				}
			}
		}
	}

	public void Hurt()
	{
		if(isAlive)
		{
			hitPoints--;
			
			if(hitPoints > 0)
			{
				int index = Random.Range(0,hurtClips.Length);
				AudioSource.PlayClipAtPoint(hurtClips[index],transform.position);
			}
			
			if(hitPoints <= 0)
			{
				anim["buffalo_die"].speed = 0.5f;
				anim.Play("buffalo_die");
				playDelay = 2;
				isAlive = false;
				
				BoxCollider2D[] colliders = GetComponents<BoxCollider2D>();
				foreach(BoxCollider2D colider in colliders)
				{
					colider.isTrigger = false;			
				}

				int index = Random.Range(0,deathClips.Length);
				AudioSource.PlayClipAtPoint(deathClips[index],transform.position);
			}
		}
	}

	void jump()
	{
		int index = Random.Range(0,jumpClips.Length);
		AudioSource.PlayClipAtPoint(jumpClips[index],transform.position);
		rigidbody2D.AddForce(new Vector3(0,400,0));
		nextJumpTime = 2.7f;
	}

	public void attack()
	{
		int index = Random.Range(0,attackClips.Length);
		AudioSource.PlayClipAtPoint(attackClips[index],transform.position);

		if(transform.position.x > playerTransform.position.x)
		{
			transform.localRotation = Quaternion.Euler(new Vector3(0,270,0));
			
			// The barrel starts 1.2 above the buffalo, is thrown up and toward the player at
			// (±3.5, 4), and is destroyed after 10 seconds.
			Rigidbody2D barrelClone = Instantiate(barrel, new Vector3(transform.position.x, transform.position.y + 1.2f, transform.position.z), Quaternion.Euler(new Vector3(0,0,-90))) as Rigidbody2D;
			barrelClone.velocity = new Vector2(-3.5f,4);
			Destroy(barrelClone.gameObject,10);
		}
		else
		{
			transform.localRotation = Quaternion.Euler(new Vector3(0,90,0));
			
			Rigidbody2D barrelClone = Instantiate(barrel, new Vector3(transform.position.x, transform.position.y + 1.2f, transform.position.z), Quaternion.Euler(new Vector3(0,0,-90))) as Rigidbody2D;
			barrelClone.velocity = new Vector2(3.5f,4);
			Destroy(barrelClone.gameObject,10);
		}

		anim.Play("buffalo_attack");
		// A playDelay of 1 holds off patrol and the walk animation while the attack animation
		// plays.
		playDelay = 1;
		randomAttackTime = Random.Range(3,8);
	}


}
