/*
 * Controls a patrolling enemy that, when the player comes within 7 units, stops, winds up and then
 * slides to a point just past the player. FixedUpdate counts down playDelay and nextJumpTime and
 * starts the attack coroutine. Otherwise it walks, turns, laughs over a dead player, jumps when
 * rockets come close and finally removes the dead body. isAttacking is shared state: the coroutine
 * holds it true for its whole run, which blocks walking, patrol, new attacks and jumps until the
 * slide ends. Hurt ends life after hitPoints hits and sets the delay before removal.
 */
using UnityEngine;
using System.Collections;

public class EnemyScript_Orc : MonoBehaviour 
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
	private bool setJump;
   public int hitPoints;
   /// <summary>
   /// True from the start to the end of attack; the slide loop inside also ends early on death.
   /// </summary>
   private bool isAttacking;
	private string[] hitAnimations;
   private float startingX;
   /// <summary>
   /// Sets the height of the attack target, so slides end level with the spawn point.
   /// </summary>
   private float startingY;
   public float moveSpeed;
   public float moveDistance;
   private Animation anim;
   private Transform OrcTransform;
   public GameObject dropItem;
   /// <summary>
   /// Each array needs at least one clip, and attackClips needs two, since attack plays indexes 0
   /// and 1.
   /// </summary>
   public AudioClip[] attackClips, deathClips, laughClips, hurtClips, jumpClips;
   private GameObject ObjectPool;

   void Start ()
   {   
      playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
      playerControl = playerTransform.GetComponent<PlayerControl>();
      anim = GetComponentInChildren<Animation>();
      // Looping attack and laugh clips keep playing until another clip replaces them.
      anim["orc_attack_repeatedly"].wrapMode = WrapMode.Loop;
      anim["orc_laugh"].wrapMode = WrapMode.Loop;
      anim["orc_walk"].speed = 2.0f;
      anim["orc_panic"].speed = 1.0f;
      anim["orc_attack_repeatedly"].speed = 1.5f;
      OrcTransform = GetComponentInChildren<Animation>().transform;
      startingX = transform.position.x;
      startingY = transform.position.y;
      ObjectPool = GameObject.Find("ObjectPool");
   }

	void FixedUpdate () 
   {
		distanceFromPlayer = Vector3.Distance(transform.position, playerTransform.position);
		playDelay -= Time.deltaTime;
		attackDelay -= Time.deltaTime;
		nextJumpTime -= Time.deltaTime;
       
	    if(playDelay < 0.0f && distanceFromPlayer < 7.0f && isAlive && attackDelay < 0.0f && isAttacking == false && playerControl.alive)
	    {
			// The string form of StartCoroutine needs the method name to match exactly; the
			// isAttacking check above keeps a second coroutine from starting while one runs.
			StartCoroutine("attack");
	    }
	 
	    if(playDelay < 0.0f && isAlive && isAttacking == false && playerControl.alive)
	    {
	        anim.Play("orc_walk");
	    }

	    // Patrols between startingX - moveDistance and startingX + moveDistance, setting only x
	    // velocity. When a turn flips the flag, the next block reverses in the same step.
	    if(isMovingRight == true && isAlive == true && isAttacking == false && playerControl.alive)
	    {
	       rigidbody2D.velocity = new Vector2(moveSpeed, rigidbody2D.velocity.y);
	       OrcTransform.localRotation = Quaternion.Euler(new Vector3(0, 120, 0));
	       if(transform.position.x > startingX + moveDistance)
		    {
		        isMovingRight = false;
		    }
	    }
	    
	    if(isMovingRight == false && isAlive == true && isAttacking == false && playerControl.alive)
	    {
	       rigidbody2D.velocity = new Vector2(-1.0f * moveSpeed, rigidbody2D.velocity.y);
	       OrcTransform.localRotation = Quaternion.Euler(new Vector3(0, 240, 0));
		    if(transform.position.x < startingX - moveDistance)
		    {
		        isMovingRight = true;
		    }
        }
	    
        if(playerControl.alive == false && playDelay < 0.0f && isAlive && distanceFromPlayer < 10.0f)
        {
            int laugh = Random.Range(0, laughClips.Length);
            AudioSource.PlayClipAtPoint(laughClips[laugh], transform.position);
            OrcTransform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            anim.Play("orc_laugh");
            playDelay = 1.5f;
        }

        // Jumps do not depend on the player being alive. Any "Rocket(Clone)" object within 2 units
        // sets setJump, which gives one 5000-force jump per step followed by a 0.8 s wait.
        if(nextJumpTime < 0.0f && ObjectPool.transform.childCount > 0 && isAttacking == false && isAlive)
        {
		    foreach (Transform child in ObjectPool.transform)
		    {
		        if(child.name.CompareTo("Rocket(Clone)") == 0)
		        {
			         distanceFromRocket = Vector3.Distance(transform.position, child.position);
			         if(distanceFromRocket < 2.0f)
			         {
			             setJump = true;
			         }
		        }
		    }
	        if(setJump == true)
	        {
	            jump();
	        }
	    }
	    
	    // 2.8 s after death the body is removed, and dropItem, if set, spawns 0.5 above it.
	    if(isAlive == false && playDelay < 0.0f)
	    {
	        Destroy(gameObject);
	        enabled = false;
	        if(dropItem != null)
            {
                Instantiate(dropItem, new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z), Quaternion.Euler(new Vector3(0, 0, 0)));
            }
	    }
	}
	
	IEnumerator attack()
	{
	    isAttacking = true;
	    // Holds the wind-up clip and the first attack sound for 1.15 s. That is shorter than the
	    // 1.2 s wait, so playDelay has normally run out when the wait ends and the looping attack
	    // clip can start.
	    if(playDelay <= 0.0f)
	    {
		    anim.Play("orc_panic");
		    AudioSource.PlayClipAtPoint(attackClips[0], transform.position);
		    playDelay = 1.15f;
		}
	    yield return new WaitForSeconds (1.2f);
	    if(playDelay <= 0.0f && isAlive)
	    {
		    anim.Play("orc_attack_repeatedly");
		    playDelay = 1.2f;
		}
	    Vector3 attackPosition = Vector3.zero;
	    // The target is 1 unit beyond the player on the far side from the orc; for example, an orc
	    // at x 5 and a player at x 2 give a target x of 1. With equal x neither branch runs, and
	    // the target stays at the origin.
	    if(playerTransform.position.x < transform.position.x)
	    { 
		    OrcTransform.localRotation = Quaternion.Euler(new Vector3(0, 240, 0));
		    attackPosition = new Vector3(playerTransform.position.x - 1.0f, startingY + 0.1f, 0f);
		}
	    if(playerTransform.position.x > transform.position.x)
	    {
	        OrcTransform.localRotation = Quaternion.Euler(new Vector3(0, 120, 0));
		    attackPosition = new Vector3(playerTransform.position.x + 1.0f, startingY + 0.1f, 0f);
		}
        float speed = 1.0f;
        float startTime = Time.time;
        // journeyLength is taken once, from the position before the slide starts.
        float journeyLength = Vector3.Distance(transform.position, attackPosition);
        if(isAlive)
        {
	        AudioSource.PlayClipAtPoint(attackClips[1], transform.position);
		}
        yield return null;
        if(isAlive)
        {
	        while(Vector3.Distance (transform.position, attackPosition) > 0.2f && isAlive)
	        {
	            // fracJourney grows with elapsed time; journeyLength 4 gives 0.25 after 1 s. Each
	            // frame lerps from the current position, so the orc covers that fraction of the
	            // remaining gap and slows as it nears the target. The loop ends within 0.2 units
	            // of the target or on death.
	            float distCovered = (Time.time - startTime) * speed;
	            float fracJourney = distCovered / journeyLength;
	            transform.position = Vector3.Lerp (transform.position, attackPosition, fracJourney);
	            yield return null;
	        }
        }
        // Reached after the slide or on death, which lets patrol and new attacks resume.
        isAttacking = false;
    }
	   
	public void Hurt()
	{
       // Decrements only while alive. Hit clips do not set playDelay, so the walk clip can replace
       // them on the next step.
       if(isAlive == true)
       {     
           hitPoints--;
           if(hitPoints > 0)
           {
               int hurt = Random.Range(0, hurtClips.Length);
               AudioSource.PlayClipAtPoint(hurtClips[hurt], transform.position);
               anim["orc_hit_front"].speed = 1.0f;
               anim.Play("orc_hit_front");
           }
           else
           {
               int death = Random.Range(0, deathClips.Length);
               AudioSource.PlayClipAtPoint(deathClips[death], transform.position);
               anim["orc_die"].speed = 1.0f;
               anim.Play("orc_die");
               playDelay = 2.8f;
               isAlive = false;
               CircleCollider2D[] colliders = GetComponents<CircleCollider2D>();
               foreach (CircleCollider2D c in colliders)
               {
                   c.isTrigger = false;
               }
           }
       }
	}

	void jump()
	{
	    int jump = Random.Range(0, jumpClips.Length); 
	    AudioSource.PlayClipAtPoint(jumpClips[jump], transform.position);
	    // Upward impulse; nextJumpTime then blocks rocket checks for 0.8 s, and clearing setJump
	    // stops a repeat jump on the next check.
	    rigidbody2D.AddForce(new Vector3(0f, 5000f, 0f));
	    nextJumpTime = 0.8f;
	    setJump = false;
    }
    
}
