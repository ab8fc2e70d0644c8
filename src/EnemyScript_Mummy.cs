/*
 * Runs a walking enemy that patrols around its start x while the player is within 20 units, jumps
 * when a rocket comes close, laughs over a dead player and is removed after its death clip.
 * FixedUpdate counts down playDelay and nextJumpTime and reads them to choose clips, jumps and
 * removal. Hurt and jump reset those timers.
 */
using UnityEngine;

public class EnemyScript_Mummy : MonoBehaviour 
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
	/// <summary>
	/// Set by the rocket scan and cleared in jump, so at most one jump happens per step however
	/// many rockets are close.
	/// </summary>
	private bool setJump;
	private string[] hitAnimations;
	private float startingX;
	public float moveSpeed;
   public float moveDistance;
   private Animation anim;
   private Transform mummyTransform;
   public AudioClip[] deathClips, laughClips, hurtClips, jumpClips;
   private GameObject ObjectPool;

   void Start () 
   {   
		playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		anim = GetComponentInChildren<Animation>();
		mummyTransform = GetComponentInChildren<Animation>().transform;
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
  
       // The walk clip at double speed is the default whenever a hit or laugh clip has used up
       // playDelay.
       if(playDelay < 0.0f && isAlive && playerControl.alive)
       {
           anim["mummy_walk"].speed = 2.0f;
           anim.Play("mummy_walk");
       }
       
       // Beyond 20 units no new velocity or facing is set.
       if(distanceFromPlayer < 20.0f)
       {

           // Paces between startingX - moveDistance and startingX + moveDistance, setting only x
           // velocity. 120 and 240 degrees about y face the model right and left.
           if(isMovingRight == true && isAlive == true && playerControl.alive)
           {
              rigidbody2D.velocity = new Vector2(moveSpeed, rigidbody2D.velocity.y);
              mummyTransform.localRotation = Quaternion.Euler(new Vector3(0, 120, 0));
              if(transform.position.x > startingX + moveDistance)
			    {
			        isMovingRight = false;
			    }
           }
           
           if(isMovingRight == false && isAlive == true && playerControl.alive)
           {
              rigidbody2D.velocity = new Vector2(-1.0f * moveSpeed, rigidbody2D.velocity.y);
              mummyTransform.localRotation = Quaternion.Euler(new Vector3(0, 240, 0));
              if(transform.position.x < startingX - moveDistance)

			    {
			        isMovingRight = true;
			    }
           }

       }
       // A "Rocket(Clone)" object within 2 units triggers one 500-force jump; nextJumpTime then
       // blocks rocket checks for 0.8 s.
       if(nextJumpTime < 0.0f && ObjectPool.transform.childCount > 0 && isAlive && playerControl.alive)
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
       
       // Laughing repeats every 1.5 s while the player is dead and within 10 units.
       if(playerControl.alive == false && playDelay < 0.0f && isAlive && distanceFromPlayer < 10.0f)
       {
           mummyTransform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
           anim["mummy_laugh"].wrapMode = WrapMode.Loop;   
           anim.Play("mummy_laugh");
           int laugh = Random.Range(0, laughClips.Length);
           AudioSource.PlayClipAtPoint(laughClips[laugh], transform.position);
           playDelay = 1.5f;
       }
       
       // Removal also waits for the player to be alive, so the body stays in place while the
       // player is dead.
       if(isAlive == false && playDelay < 0.0f && playerControl.alive)
       {
           Destroy(gameObject);
       }
	}
	   
	public void Hurt()
	{
       if(isAlive == true)
       {    
		    // Runs only while alive, so extra hits after death are ignored.
		    hitPoints--;
           if(hitPoints > 0)
           {
               // hurtClips and deathClips need at least one entry each, because the random index
               // is used without a length check.
               int hurt = Random.Range(0, hurtClips.Length);
               AudioSource.PlayClipAtPoint(hurtClips[hurt], transform.position);
               anim["mummy_hit_front"].speed = 0.5f;
               anim.Play("mummy_hit_front");
               playDelay = 0.8f;
           }
           else
           {
               int death = Random.Range(0, deathClips.Length);
               AudioSource.PlayClipAtPoint(deathClips[death], transform.position);
               anim["mummy_die"].speed = 1.0f;
               anim.Play("mummy_die");
               // 2.8 s gives the die clip time before FixedUpdate destroys the object.
               playDelay = 2.8f;
               isAlive = false;
               // Turns this object's circle colliders into non-trigger colliders.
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
	    rigidbody2D.AddForce(new Vector3(0f, 500f, 0f));
	    nextJumpTime = 0.8f;
	    setJump = false;
	    int jump = Random.Range(0, jumpClips.Length);
	    AudioSource.PlayClipAtPoint(jumpClips[jump], transform.position);
	}
}
