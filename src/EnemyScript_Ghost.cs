/*
 * Controls a patrolling enemy that paces around its start x, throws at the player when within 8
 * units, hops when a rocket comes near, laughs over a dead player and dies with an optional drop.
 * FixedUpdate counts down three timers and picks behaviour each step. playDelay guards clips and
 * removal, attackDelay spaces attacks and nextJumpTime spaces jumps. Movement acts on the
 * rigidbody, while facing acts on the child transform holding the Animation that Start finds.
 * attack, jump and Hurt reset the timers that FixedUpdate then reads.
 */
using UnityEngine;

public class EnemyScript_Ghost : MonoBehaviour 
{ 
   private bool isAlive = true;
   private bool isMovingRight = true;
	private Transform playerTransform;
	private PlayerControl playerControl;
   private float distanceFromPlayer;
   private float distanceFromRocket;
   private float playDelay;
   private float attackDelay;
	private float nextJumpTime;
   public int hitPoints;
   private float startingX;
   public float moveSpeed;
   public float moveDistance;
   private Animation anim;
   private Transform ghostTransform;
   public GameObject dropItem;
   /// <summary>
   /// Each array needs at least one clip, because a random index into it is played with no length
   /// check.
   /// </summary>
   public AudioClip[] attackClips, deathClips, laughClips, hurtClips;
   private GameObject ObjectPool;

   void Start () 
   {   
		playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		anim = GetComponentInChildren<Animation>();
		anim["ghost_idle_hover_new"].speed = 1.0f;
		anim.Play("ghost_idle_hover_new");
		// This is the same child as anim; the rotations below turn only this model, not the
		// physics body.
		ghostTransform = GetComponentInChildren<Animation>().transform;
		startingX = transform.position.x;
		ObjectPool = GameObject.Find("ObjectPool");
         playerControl = playerTransform.GetComponent<PlayerControl>();
   }

	void FixedUpdate () 
   {
       distanceFromPlayer = Vector3.Distance(transform.position, playerTransform.position);
       playDelay -= Time.deltaTime;
       attackDelay -= Time.deltaTime;
		nextJumpTime -= Time.deltaTime;

       // attack resets attackDelay to a random 2.4 to 4 s, so attacks repeat at that interval
       // while the player stays close and alive.
       if(distanceFromPlayer < 8.0f && isAlive && attackDelay < 0.0f && playerControl.alive)
       {
           attack();
       }
       
       // Default clip, played once any hit, attack or laugh clip has run out its playDelay.
       if(playDelay < 0.0f && isAlive && playerControl.alive)
       {
           anim.Play("ghost_toss_ball_new");
       }

       // Patrols between startingX - moveDistance and startingX + moveDistance; for example, start
       // 10 and distance 3 turn back past 13 and past 7. Only x velocity is set, which leaves y to
       // gravity and jumps. When a turn flips the flag, the next block sets the reverse velocity
       // in the same step.
       if(isMovingRight == true && isAlive == true && playerControl.alive)
       {
          rigidbody2D.velocity = new Vector2(moveSpeed, rigidbody2D.velocity.y);
          if(transform.position.x > startingX + moveDistance)
		    {
		        isMovingRight = false;
		    }
       }
       
       if(isMovingRight == false && isAlive == true && playerControl.alive)
       {
          rigidbody2D.velocity = new Vector2(-1.0f * moveSpeed, rigidbody2D.velocity.y);
          if(transform.position.x < startingX - moveDistance)
		    {
		        isMovingRight = true;
		    }
       }
       
       // 240 and 120 degrees about y turn the model toward the player's side.
       if(transform.position.x > playerTransform.position.x && playerControl.alive)
       {
           ghostTransform.localRotation = Quaternion.Euler(new Vector3(0, 240, 0));
       }
       if(transform.position.x < playerTransform.position.x && playerControl.alive)
       {
           ghostTransform.localRotation = Quaternion.Euler(new Vector3(0, 120, 0));
       }

       // Each rocket within 2 units calls jump, so several close rockets add several 400-force
       // impulses in one step. jump then blocks further checks for 2.7 s.
       if(nextJumpTime < 0.0f && ObjectPool.transform.childCount > 0 && playerControl.alive && isAlive)
       {
           foreach (Transform child in ObjectPool.transform)
           {
		    if(child.name.CompareTo("Rocket(Clone)") == 0)
		    {
				  distanceFromRocket = Vector3.Distance(transform.position, child.position);
		        if(distanceFromRocket < 2.0f)
		        {
		            jump();
		        }
		    }
           }
       }
       
       // 3 s after the death set by Hurt, the object is removed, and dropItem, if set, spawns 0.5
       // above it.
       if(isAlive == false && playDelay < 0.0f)
       {
           Destroy(gameObject);
           enabled = false;
           if(dropItem != null)
           {
               Instantiate(dropItem, new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z), Quaternion.Euler(new Vector3(0, 0, 0)));
           }
       }
       
       if(playerControl.alive == false && playDelay < 0.0f && isAlive && distanceFromPlayer < 10.0f)
       {
           // Laughs only when the player is within 6 units vertically; the 1.5 s playDelay repeats
           // the laugh clip and a laugh sound every 1.5 s.
           if(Mathf.Abs(transform.position.y - playerTransform.position.y) < 6.0f)
           {
               ghostTransform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
               anim["ghost_laugh_new"].wrapMode = WrapMode.Loop;   
               anim.Play("ghost_laugh_new");
               int laugh = Random.Range(0, laughClips.Length);
               AudioSource.PlayClipAtPoint(laughClips[laugh], transform.position);
               playDelay = 1.5f;
           }
       }
	}
	   
	public void Hurt()
	{
       // The decrement comes before the alive check, so hitPoints keeps falling on hits after
       // death.
       hitPoints--;
       if(isAlive == true)
       {    
           if(hitPoints > 0)
           {
               // Hits that land while a clip still holds playDelay lower hitPoints without a new
               // hit clip or sound.
               if(playDelay < 0.0f)
               {
                   anim["ghost_hit_front_new"].speed = 0.5f;
                   anim.Play("ghost_hit_front_new");
                   playDelay = 0.8f;
                   int hurt = Random.Range(0, hurtClips.Length);
                   AudioSource.PlayClipAtPoint(hurtClips[hurt], transform.position);
               }
           }
           else
           {
               anim["ghost_panic_new"].speed = 1.0f;
               anim.Play("ghost_panic_new");
               playDelay = 3.0f;
               isAlive = false;
               CircleCollider2D[] colliders = GetComponents<CircleCollider2D>();
               // GetComponentsInChildren also returns the object's own colliders, so every
               // CircleCollider2D on the ghost and its children stops being a trigger.
               CircleCollider2D[] childrenColliders = GetComponentsInChildren<CircleCollider2D>();
               foreach (CircleCollider2D c in colliders)
               {
                   c.isTrigger = false;
               }
               foreach (CircleCollider2D c in childrenColliders)
               {
                   c.isTrigger = false;
               }
               int death = Random.Range(0, deathClips.Length);
               AudioSource.PlayClipAtPoint(deathClips[death], transform.position);
           }
       }
	}
	
	void jump()
	{
	    rigidbody2D.AddForce(new Vector3(0f, 400f, 0f));
	    nextJumpTime = 2.7f;
	}
	
	void attack()
    {   
        ghostTransform.localRotation.SetLookRotation(playerTransform.localPosition);
        // Aims at a point 0.5 below the player; LookRotation turns the model's forward axis toward
        // that point.
        Vector3 relativePos = new Vector3(playerTransform.position.x, playerTransform.position.y - 0.5f, playerTransform.position.z) - transform.position;
        ghostTransform.rotation = Quaternion.LookRotation(relativePos);
        anim["ghost_attack_with_ball_new"].speed = 0.5f;
        anim.Play("ghost_attack_with_ball_new");
        // 2.4 s keeps the default toss clip from replacing the attack clip.
        playDelay = 2.4f;
        attackDelay = Random.Range(2.4f, 4.0f);
        int attack = Random.Range(0, attackClips.Length);
        AudioSource.PlayClipAtPoint(attackClips[attack], transform.position);
    }
    void Flip()
    {
        Vector3 EnemyScale = transform.localScale;
        EnemyScale.x *= -1;
        ghostTransform.localScale = EnemyScale;
    }
}
