/*
 * Makes a hopping enemy leap toward the player whenever it stands on the floor layer nearby, and
 * laugh once the player has died. FixedUpdate counts down two timers: jumpDelay allows one jump
 * per second and playDelay spaces the laughs 2.2 seconds apart. Hurt plays a sound for each hit
 * and, on the killing hit, destroys the object and spawns dropItem.
 */
using UnityEngine;

public class EnemyScript_Avacado : MonoBehaviour
{
	private	Transform groundCheck;		
	private	bool grounded;				
	private	Animator anim;	

	public AudioClip[] jumpClips;
	public AudioClip[] laughClips;
	public AudioClip[] hurtClips;
	public AudioClip[] deathClips;

	private Transform playerTransform;
	private PlayerControl playerControl;

	public GameObject dropItem;	

	private float distanceFromPlayer;

	public int hitPoints;
	private bool dead;
	private float jumpDelay;
	private float playDelay;

	void Awake ()
	{
		groundCheck = transform.Find("GroundCheck");
		anim = GetComponentInChildren<Animator>();
		anim.SetTrigger("walk");

		playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		playerControl = playerTransform.GetComponent<PlayerControl>();
	}

	void FixedUpdate ()
	{
		// It counts as grounded when the line from the body to the GroundCheck child meets a
		// collider on the floor layer. The shift turns the layer index into a mask bit.
		grounded = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("floor")); 

		distanceFromPlayer = Vector3.Distance(transform.position,playerTransform.position);
	

		jumpDelay -= Time.deltaTime;
		playDelay -= Time.deltaTime;

		if(playerControl.alive && grounded && distanceFromPlayer < 10 && jumpDelay < 0)
		{
			// Random.Range with ints excludes the upper bound, so the index stays inside the
			// array, and each clip array must hold at least one clip.
			int index = Random.Range(0,jumpClips.Length);
			AudioSource.PlayClipAtPoint(jumpClips[index],transform.position);
			
			if(transform.position.x > playerTransform.position.x)
			{
				// The sideways push is skipped once the enemy already moves at 2 or more toward
				// the player, which caps its horizontal speed.
				if(rigidbody2D.velocity.x > -2)
				{
					rigidbody2D.AddForce(new Vector2(-50,0));
				}	
			}
			if(transform.position.x < playerTransform.position.x)
			{
				if(rigidbody2D.velocity.x < 2)
				{
					rigidbody2D.AddForce(new Vector2(50,0));
				}	
			}
			
			rigidbody2D.AddForce (new Vector2(0,500));

			jumpDelay = 1;
		}

		if(!playerControl.alive && !dead && distanceFromPlayer < 10 && playDelay < 0)
		{
			int index = Random.Range(0,laughClips.Length);
			AudioSource.PlayClipAtPoint(laughClips[index],transform.position);
			playDelay = 2.2f;
		}
	}

	public void Hurt()
	{
		if(!dead)
		{
			hitPoints--;
			// The killing hit also plays a hurt sound, since this block runs before the death
			// check. With hitPoints 1, one hit lowers it to 0, plays both sounds and destroys the
			// object.
			int index = Random.Range(0,hurtClips.Length);
			AudioSource.PlayClipAtPoint(hurtClips[index],transform.position,0.5f);
		}

		// Only the hit that kills plays the death sound, destroys and drops the item.
		if(hitPoints <= 0 && !dead)
		{
			int index = Random.Range(0,deathClips.Length);
			AudioSource.PlayClipAtPoint(deathClips[index],transform.position,0.5f);
			dead = true;
			Destroy(gameObject);
			if(dropItem != null)
			{
				Instantiate(dropItem, new Vector3(transform.position.x,transform.position.y+0.2f, transform.position.z), Quaternion.Euler(new Vector3(0,0,0)));
			}			
		}
	}
}
