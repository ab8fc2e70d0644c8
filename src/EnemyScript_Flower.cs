/*
 * Runs a stationary enemy that turns to face the player and shoots fireballs at them while they
 * are within 10 units. randomShootTime starts at 4 seconds and is redrawn after each shot.
 * playDelay is shared by the hurt-sound window, the death pause and the laugh interval. Hits
 * arrive through Hurt, which is called directly or by OnParticleCollision. The killing hit starts
 * a two-second pause, after which FixedUpdate destroys the object and spawns dropItem.
 */
using UnityEngine;

public class EnemyScript_Flower : MonoBehaviour
{

	private Transform playerTransform;
	private PlayerControl playerControl;
	private float distanceFromPlayer;
	private Animator animator;
	private float playDelay;

	public int hitPoints;

	public Rigidbody2D fireball;
	private bool facingLeft = true;
	private bool isAlive = true;
	private float randomShootTime = 4f;

	public AudioClip shootClip;
	public AudioClip hurtClip;
	public AudioClip deathClip;
	public AudioClip laughClip;

	public GameObject dropItem;	

	void Start()
	{
		playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		playerControl = playerTransform.GetComponent<PlayerControl>();
		animator = GetComponentInChildren<Animator>();
	}
	

	void FixedUpdate ()
	{
		distanceFromPlayer = Vector3.Distance(transform.position,playerTransform.position);
		randomShootTime -= Time.deltaTime;
		
		playDelay -= Time.deltaTime;
		
		if(!isAlive && playDelay < 0)
		{
			// Destroy is deferred to the end of the frame, so the drop below still uses the
			// current position.
			Destroy(gameObject);
			enabled = false;
			
			if(dropItem != null)
			{
				Instantiate(dropItem, new Vector3(transform.position.x,transform.position.y + 0.5f, transform.position.z), Quaternion.Euler(new Vector3(0,0,0)));
			}
		}
		
		if(isAlive && playerControl.alive)
		{
			if(randomShootTime <= 0 && distanceFromPlayer < 10)
			{
				shootFireBall();
			}
			
			// facingLeft makes the rotation change only when the player crosses sides. When both x
			// values are equal, neither branch runs.
			if(transform.position.x > playerTransform.position.x && facingLeft == false)
			{
				facingLeft = true;
				transform.localRotation = Quaternion.Euler(new Vector3(0,70,0));
			}
			
			if(transform.position.x < playerTransform.position.x && facingLeft == true)
			{
				facingLeft = false;
				transform.localRotation = Quaternion.Euler(new Vector3(0,290,0));
			}
		}

		// While the player is dead, each laugh resets playDelay to 2.5, which repeats the laugh at
		// that interval.
		if(!playerControl.alive && playDelay < 0 && isAlive && distanceFromPlayer < 10)
		{
			AudioSource.PlayClipAtPoint(laughClip,transform.position,0.4f);
			transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
			playDelay = 2.5f;
		}

	}


	public void shootFireBall()
	{
		AudioSource.PlayClipAtPoint(shootClip,transform.position,0.4f);
		animator.SetBool("attack",true);

		if(transform.position.x > playerTransform.position.x )
		{
			transform.localRotation.SetLookRotation(playerTransform.localPosition);

			Rigidbody2D fireballClone = Instantiate(fireball, new Vector3(transform.position.x-0.3f, transform.position.y + 0.8f, transform.position.z), Quaternion.identity) as Rigidbody2D;
			// Pointing the clone along the offset to the player and taking forward * 5 gives speed
			// 5 toward them. An offset of (6, 8, 0) gives forward (0.6, 0.8, 0) and velocity (3,
			// 4), and the 2D velocity drops the z part. The rotation is then replaced with a fixed
			// one, which leaves the velocity as set.
			Vector3 relativePosition = playerTransform.position - transform.position;
			fireballClone.transform.rotation = Quaternion.LookRotation(relativePosition);
			fireballClone.velocity = fireballClone.transform.forward * 5;
			fireballClone.transform.rotation = Quaternion.Euler(new Vector3(0,0,-90));
			Destroy(fireballClone.gameObject,10);
		}
		else
		{
			transform.localRotation.SetLookRotation(playerTransform.localPosition);

			Rigidbody2D fireballClone = Instantiate(fireball, new Vector3(transform.position.x+0.3f, transform.position.y + 0.8f, transform.position.z), Quaternion.identity) as Rigidbody2D;
			Vector3 relativePosition = playerTransform.position - transform.position;
			fireballClone.transform.rotation = Quaternion.LookRotation(relativePosition);
			fireballClone.velocity = fireballClone.transform.forward * 5;
			fireballClone.transform.rotation = Quaternion.Euler(new Vector3(0,0,-90));
			Destroy(fireballClone.gameObject,10);
		}

		// Int bounds give a delay of 1 or 2 seconds before the next shot.
		randomShootTime = Random.Range(1,3);
	}

	void OnParticleCollision (GameObject other)
	{
		Hurt();
	}

	void OnTriggerEnter (Collider col)
	{
		// The other collider's name must match exactly, and any other 3D trigger contact is
		// ignored.
		if(col.name.CompareTo("Player3dColider") == 0 )
		{
			PlayerControl playerControl = playerTransform.GetComponent<PlayerControl>();
			playerControl.kill();
		}
	}

	public void Hurt()
	{
		hitPoints--;
		
		// Non-fatal hits set playDelay to 0.5, which holds off the hurt sound during that window.
		if(hitPoints > 0  && isAlive)
		{
			if(playDelay < 0)
			{
				AudioSource.PlayClipAtPoint(hurtClip,transform.position,0.4f);
			}
			animator.SetBool("damage",true);
			playDelay = 0.5f;
		}
		
		// A fatal hit kills at once, even within 0.5 seconds of a previous hit.
		if(hitPoints <= 0  && isAlive)
		{
			AudioSource.PlayClipAtPoint(deathClip,transform.position,0.4f);
			animator.SetBool("death",true);
			isAlive = false;

			// Disabling the sphere colliders in the children stops them touching anything during
			// the death pause.
			SphereCollider[] colliders = GetComponentsInChildren<SphereCollider>();
			foreach(SphereCollider colider in colliders)
			{
				colider.isTrigger = false;
				colider.enabled = false;
			}
		
			playDelay = 2;
		}
	}

	private void Flip()
	{
		// Mirrors the x scale and picks the rotation from the new sign: negative gives 240
		// degrees, positive gives 120.
		Vector3 Scale = transform.localScale;
		Scale.x *= -1;
		transform.localScale = Scale;

		if(transform.localScale.x < 0)
		{
			transform.localRotation = Quaternion.Euler(new Vector3(0,240,0));
		}
		if(transform.localScale.x > 0)
		{
			transform.localRotation = Quaternion.Euler(new Vector3(0,120,0));
		}
	}

}
