/*
 * Patrols a flying enemy back and forth around its spawn x while the player is near, and removes
 * it after a death animation. Hurt counts hits down and, on the last one, starts a two-second
 * playDelay. FixedUpdate waits for that delay to run out, then destroys the object and spawns
 * dropItem.
 */
using UnityEngine;

public class EnemyScript_AlienUFO : MonoBehaviour 
{
	private Transform playerTransform;
	private PlayerControl playerControl;
	private float distanceFromPlayer;
	private float deltaYFromPlayer;
	private float playDelay;
	private float attackDelay;

	public int hitPoints;
	private string[] hitAnimations;

	private float startingX;
	public float moveSpeed;
	public float moveDistance;

	public GameObject dropItem;	

	public AudioClip beamClip;

	private bool isAlive = true;
	private bool isMovingRight = true;

	void Start ()
	{
		animation[ "alienUFO_Idle" ].speed = 0.5f;
		animation.Play("alienUFO_Idle");
		startingX = transform.position.x;
		playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
	}

	void FixedUpdate()
	{
		distanceFromPlayer = Vector3.Distance(transform.position,playerTransform.position);
		deltaYFromPlayer = Mathf.Abs(transform.position.y - playerTransform.position.y);

		playDelay -= Time.deltaTime;

		// At exactly 15 units neither this branch nor the next one runs, so the velocity from the
		// previous step is kept.
		if(distanceFromPlayer > 15)
		{
			 rigidbody2D.velocity = new Vector2(0,0);
		}

		if(distanceFromPlayer < 15 && deltaYFromPlayer < 8)
		{
			if(isMovingRight && isAlive)
			{
				rigidbody2D.velocity = new Vector2(moveSpeed, rigidbody2D.velocity.y);
				transform.localRotation = Quaternion.Euler(new Vector3(0,120,0));
	
				// Reversal is checked after moving, so the UFO can pass startingX + moveDistance
				// by up to one step before it turns.
				if(transform.position.x > startingX + moveDistance)
				{
					isMovingRight = false;
				}
			}
			
			if(!isMovingRight && isAlive)
			{
				rigidbody2D.velocity = new Vector2(-1*moveSpeed, rigidbody2D.velocity.y);
				transform.localRotation = Quaternion.Euler(new Vector3(0,240,0));
	
				if(transform.position.x < startingX - moveDistance)
				{
					isMovingRight = true;
				}
			}

			// Because this check sits inside the range test, a dead UFO is only removed while the
			// player is within 15 units and less than 8 units away vertically.
			if(!isAlive && playDelay < 0)
			{
				// Destroy takes effect after the current frame, so the position read for the drop
				// below is still valid.
				Destroy(gameObject);
				enabled = false;
				if(dropItem != null)
				{
					Instantiate(dropItem, new Vector3(transform.position.x,transform.position.y + 0.5f, transform.position.z), Quaternion.Euler(new Vector3(0,0,0)));
				}			
			}
		}

	}


	public void Hurt()
	{
		if(isAlive)
		{
			hitPoints--;
			
			if(hitPoints <= 0)
			{
				animation.Play("alienUFO_Die");
				playDelay = 2;
				isAlive = false;
				
				Transform[] allTransforms = GetComponentsInChildren<Transform>();
				foreach(Transform trans in allTransforms)
				{
					if(trans.name.CompareTo("Beam Electro") == 0 )
					{
						trans.gameObject.SetActive(false);
					}
				}
				
				// Turning triggers off makes the wreck collide as a solid body instead of only
				// reporting overlaps.
				BoxCollider2D[] colliders = GetComponents<BoxCollider2D>();
				foreach(BoxCollider2D colider in colliders)
				{
					colider.isTrigger = false;			
				}
			}
		}
	}
}
