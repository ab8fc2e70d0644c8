using UnityEngine;
using System.Collections;

public class PlayerControl : MonoBehaviour {


	[HideInInspector]
	public bool facingRight = true;			// For determining which way the player is currently facing.
	[HideInInspector]
	bool canJump;
		
	public AudioClip[] jumpClips;					// Array of clips for when the player jumps.
	public AudioClip[] taunts;						// Array of clips for when the player taunts.
	public AudioClip[] coinClips;					// Array of clips for when the player picks up a coin.
	public AudioClip[] shootClips;					// Array of clips for when the player shoots.
	public AudioClip[] springClips;					// Array of clips for when the player uses a spring.
	public AudioClip[] poopClips;
	public AudioClip[] deathClips;					// Array of clips for when the player dies.
	public AudioClip[] startClips;					// Array of clips for when the game starts.
	
	public float moveForce = 50000f;			// Amount of force added to move the player left and right.
	public float maxSpeed = 10000f;			// The fastest the player can travel in the x axis.
	public float jumpForce = 1000f;			// Amount of force added when the player jumps.	
	public float tauntProbability = 50f;	// Chance of a taunt accouring.
	public float tauntDelay = 1f;			// Delay for when the taunt should happen.
	
	public float minX = -5;
	public float speed = 200;

	private Transform groundCheck_Front;		// A position marking where to check if the player is grounded.
	private Transform groundCheck_Back;		// A position marking where to check if the player is grounded.
	private bool grounded = false;			// Whether or not the player is grounded.
	private bool onSlope = false;
	private Animator anim;					// Reference to the player's animator component.
	private GameObject mainCamera;
	private float h;
	public bool alive;
	public bool atEnd;
	public GameObject bloodParticles;
	public GameObject deathParticles;
	public GameObject fireParticles;
	public GameObject electricityParticles;
	public Rigidbody2D rocket;
	private ParticleEmitter jetPackFlame;
	private AudioSource jetPackAudio;
	private bool isJetPackFire;
	public bool isFlyingLevel;
	private bool isJetPackOn;
	private float playDelay;
	private bool isDeadScreenShown;
	private ScoreScript score;
	private GameScript gameScript;
	public ParticleSystem poopParticles;
	private float poopTime;
	private GameObject ObjectPool;
	

	
	/// <summary>
	/// Awake runs before any Update, so every reference the per-frame code uses is resolved here.
	/// </summary>
	void Awake()
	{
		// Setting up references.
		groundCheck_Front = transform.Find("groundCheck_Front");
		groundCheck_Back = transform.Find("groundCheck_Back");
		anim = GetComponent<Animator>();
		mainCamera = GameObject.FindGameObjectWithTag ("MainCamera");
		gameScript = mainCamera.GetComponent<GameScript>();
		score = mainCamera.GetComponent<ScoreScript>();
		alive = true;
		ObjectPool = GameObject.Find("ObjectPool");

		// Random.Range with int arguments excludes the upper bound, so the index is always valid;
		// an empty startClips array would throw here.
		int ranNoStart = Random.Range(0,startClips.Length);
		AudioSource.PlayClipAtPoint(startClips[ranNoStart],mainCamera.transform.position, 0.5f);
		// The jetpack flame and audio are only looked up on flying levels, and every later use of
		// them is guarded by isFlyingLevel.
		if(isFlyingLevel)
		{
		jetPackFlame = GetComponentInChildren<ParticleEmitter>();
		jetPackAudio = GetComponentInChildren<AudioSource>();
			
		}
	}
	

	void Update()
	{


		// The player is grounded if a linecast to the groundcheck position hits anything on the ground layer.
		grounded = Physics2D.Linecast ( transform.position,groundCheck_Front.position, 1 << LayerMask.NameToLayer ("floor" ) ) || Physics2D.Linecast ( transform.position, groundCheck_Back.position, 1 << LayerMask.NameToLayer ("floor" ) );
		// Slope detection uses the same two linecasts against the "slope" layer, so the player can
		// be grounded and on a slope at once.
		onSlope = Physics2D.Linecast ( transform.position,groundCheck_Front.position, 1 << LayerMask.NameToLayer ("slope" ) ) || Physics2D.Linecast ( transform.position, groundCheck_Back.position, 1 << LayerMask.NameToLayer ("slope" ) );

		// canJump is only ever re-armed here, once a floor is under either ground check;
		// triggerJump clears it.
		if(!canJump && grounded)
		{
			canJump = true;
		}
	
	}
	
	void FixedUpdate()
	{
		// Both timers count down without limit; they are only read as "below zero" checks, so
		// overshooting is harmless.
		poopTime -= Time.deltaTime;
		playDelay -= Time.deltaTime;

		if(Mathf.Abs(rigidbody2D.velocity.x) > 1)
		{
			// Sliding only starts while falling faster than 1 unit per second downhill with no
			// input and with floor contact.
			if(rigidbody2D.velocity.y < -1 && h == 0 && grounded)
			{
				// A gravityScale of zero rules out sliding, which lets other code freeze the
				// player without triggering the slide.
				if(Mathf.Abs(rigidbody2D.velocity.x) != maxSpeed && rigidbody2D.gravityScale != 0)
				{
					if(rigidbody2D.velocity.x < 0 && facingRight)
					{
						Flip();
					}
					if(rigidbody2D.velocity.x > 0 && !facingRight)
					{
						Flip();
					}
					// Animator layer 2 must exist; the slide only fires once that layer's current
					// state is more than half played.
					if(anim.GetCurrentAnimatorStateInfo(2).normalizedTime > 0.5f && rigidbody2D.gravityScale > 0.1f && isFlyingLevel == false)
					{
						anim.SetTrigger("Slide");
					}
				}
			}
		}
		if(onSlope)
		{
			if(anim.GetCurrentAnimatorStateInfo(2).normalizedTime > 0.5f && rigidbody2D.gravityScale > 0.1f && isFlyingLevel == false)
			{
				anim.SetTrigger("Slide");
			}
		}
		if(alive && !atEnd)
		{
			anim.SetFloat("Speed", Mathf.Abs(h));
			Move(h);
		}

		// The jetpack flame and sound follow ground contact; isJetPackFire keeps Play and Stop
		// from being called every frame.
		if(grounded)
		{
			if(isJetPackFire == true)
			{
				if(isFlyingLevel && alive && !atEnd)
				{
					jetPackFlame.emit = false;
					jetPackAudio.Stop();
					isJetPackFire = false;
					anim.SetBool("Flying", false);
				}

			}
			
		}
		else
		{
			if(isJetPackFire == false)
			{
				if(isFlyingLevel && alive && !atEnd)
				{

					jetPackFlame.emit = true;
					jetPackAudio.Play();
					isJetPackFire = true;
					anim.SetBool("Flying", true);
				}
			}
		}

		
		
		// While the jetpack is held, vertical speed is forced to a constant 3 each physics step
		// instead of accelerating.
		if(isJetPackOn && alive && !atEnd && isFlyingLevel)
		{
		
				rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 3);
				
		}


		// Runs every physics step after the level end, repeatedly switching the jetpack off.
		if(alive && atEnd && isFlyingLevel == true)
		{

			anim.SetBool("Flying", false);
			isJetPackOn = false;
			jetPackFlame.emit = false;
			jetPackAudio.Stop();
			isJetPackFire = false;
			
		}
		
		// playDelay is 4.5 seconds after death, so the pause screen appears once, about 4.5
		// seconds after dying.
		if(alive == false && playDelay < 0.0f && isDeadScreenShown == false)
		{

			buttonScript_Pause bSP = GameObject.Find("ButtonOvalPause").GetComponentInChildren<buttonScript_Pause>();
			bSP.pauseGame();
			isDeadScreenShown = true;
		}
		
	}
	
	/// <summary>
	/// Only the first death counts; later calls skip the effects but still reset playDelay to 4.5.
	/// </summary>
	public void kill()
	{

		if(alive == true)
		{
			alive = false;
			
			anim.SetFloat("Speed",0);
			
			float randomRotation = Random.Range(0.0f,360.0f);
			Quaternion rot = Quaternion.Euler(0,0,randomRotation);
			
			// Changes the prefab asset's renderer, so the setting carries over to every later
			// blood instance.
			bloodParticles.renderer.sortingLayerName = "Foreground";
			bloodParticles.renderer.sortingLayerID = 2;
			// Effects are parented to the player so they move with the body after death.
			GameObject tempbloodParticles = (GameObject)Instantiate(bloodParticles,transform.position, rot);
			tempbloodParticles.transform.parent = transform;
			
			GameObject tempdeathParticles = (GameObject)Instantiate(deathParticles,transform.position, rot);
			tempdeathParticles.transform.parent = transform;


		if(isFlyingLevel == true)
		{
			anim.SetBool("Flying", false);
			jetPackFlame.emit = false;
			jetPackAudio.Stop();
			isJetPackFire = false;
		}
			
			// The crush and spike deaths go through here, using the "Die" trigger rather than
			// playing the state directly.
			anim.SetTrigger("Die");
			
			int ranNoDeath = Random.Range(0, deathClips.Length);
			AudioSource.PlayClipAtPoint(deathClips[ranNoDeath],mainCamera.transform.position, 0.5f);
			
		}
		playDelay = 4.5f;
		
	}

	private void killFire()
	{
		if(alive == true)
		{
			alive = false;
			
			anim.SetFloat("Speed",0);
			
			float randomRotation = Random.Range(0.0f,360.0f);
			Quaternion rot = Quaternion.Euler(0,0,randomRotation);
			
			bloodParticles.renderer.sortingLayerName = "Foreground";
			bloodParticles.renderer.sortingLayerID = 2;
			GameObject tempdeathParticles = (GameObject)Instantiate(deathParticles,transform.position, rot);
			tempdeathParticles.transform.parent = transform;
			
			GameObject tempFire = (GameObject)Instantiate(fireParticles,transform.position, rot);
			tempFire.transform.parent = transform;
			
			if(isFlyingLevel == true)
			{
				anim.SetBool("Flying", false);
				jetPackFlame.emit = false;
				jetPackAudio.Stop();
				isJetPackFire = false;
			}
			
			// Plays the "Die" state immediately instead of waiting for a trigger transition.
			anim.Play("Die");
			
			int ranNoDeath = Random.Range(0, deathClips.Length);
			AudioSource.PlayClipAtPoint(deathClips[ranNoDeath],mainCamera.transform.position, 0.5f);
			
		}
		playDelay = 4.5f;
		
	}

	/// <summary>
	/// Like the other deaths this one switches the jetpack off, but it only sets playDelay on the
	/// first death.
	/// </summary>
	private void killElectricity()
	{
		if(alive == true)
		{
			alive = false;
			
			anim.SetFloat("Speed",0);
			
			float randomRotation = Random.Range(0.0f,360.0f);
			Quaternion rot = Quaternion.Euler(0,0,randomRotation);
			
			bloodParticles.renderer.sortingLayerName = "Foreground";
			bloodParticles.renderer.sortingLayerID = 2;

			
			GameObject tempdeathParticles = (GameObject)Instantiate(deathParticles,transform.position, rot);
			tempdeathParticles.transform.parent = transform;
			
			GameObject tempElec = (GameObject)Instantiate(electricityParticles,transform.position, rot);
			tempElec.transform.parent = transform;

			if(isFlyingLevel == true)
			{
				anim.SetBool("Flying", false);
				jetPackFlame.emit = false;
				jetPackAudio.Stop();
				isJetPackFire = false;
			}
		
			anim.SetTrigger("DieElectricity");
			
			playDelay = 4.5f;
			int ranNoDeath = Random.Range(0, deathClips.Length);
			AudioSource.PlayClipAtPoint(deathClips[ranNoDeath],mainCamera.transform.position, 0.5f);
			


		}

		
	}
	
	/// <summary>
	/// Horizontal input is only stored here; FixedUpdate applies it through Move.
	/// </summary>
	public void setHorizontal(float Horizontal)
	{
		h = Horizontal;
	}
	
	
	/// <summary>
	/// Several checks can match one collider, so each branch runs independently; kill functions
	/// ignore repeats.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col)
	{

		if(col.gameObject.name.CompareTo("EnemyBarrel_Large") == 0)
		{

			// Squashes the player to 20% height and shrinks the collider so the flattened body
			// rests on the ground.
			transform.localScale = new Vector3(1,0.2f,1);
			transform.GetComponent<CircleCollider2D>().radius = 0.001f;
			// Casts 5 units down from just above the player; hitting "GroundColider" snaps the
			// player to 0.1 above that point.
			RaycastHit2D[] hit = Physics2D.RaycastAll(new Vector2(transform.position.x, transform.position.y + 0.2f), -Vector2.up, 5.0f);
			for(int i = 0; i < hit.Length; i++)
			{
				if(hit[i].transform.name.CompareTo("GroundColider") == 0)
				{
					transform.position = new Vector3(transform.position.x, hit[i].point.y + 0.1f, transform.position.z);
				}
			}	

			kill();
		}

		if(col.CompareTag("Spikes"))
		{
			if(col.rigidbody2D != null)
			{
				// A spike only squashes the player when it is falling onto them.
				if(col.rigidbody2D.velocity.y < 0)
				{

					transform.localScale = new Vector3(1,0.2f,1);
					transform.GetComponent<CircleCollider2D>().radius = 0.001f;

				}
			}
			kill();
		}

		if(col.gameObject.name.CompareTo("Enemy_AlienGroundCrawler") == 0)
		{
			killElectricity();
		}

		if(col.gameObject.name.CompareTo("EnemyAlien_TriPod") == 0)
		{
			killElectricity();
		}

		if(col.gameObject.name.CompareTo("Enemy_Alien_UFO") == 0)
		{
			killElectricity();
		}

		if(col.gameObject.name.CompareTo("EnemyAlien_Sweeper") == 0)
		{
			killElectricity();
		}


		
		
		// Pickups are destroyed on contact, so each coin or gem is counted once.
		if(col.CompareTag("smallCoin"))
		{
			int pickRandCoin = Random.Range(0, coinClips.Length);
			AudioSource.PlayClipAtPoint(coinClips[pickRandCoin],mainCamera.transform.position, 0.5f);
			score.coins++;
			Destroy(col.gameObject);
		}
		if(col.CompareTag("blueGem"))
		{
			int pickRandCoin = Random.Range(0, coinClips.Length);
			AudioSource.PlayClipAtPoint(coinClips[pickRandCoin],mainCamera.transform.position, 0.5f);
			score.blueGems++;
			Destroy(col.gameObject);
		}
		if(col.CompareTag("Enemy") && alive == true)
		{
			kill();
		}
		
		if(col.CompareTag("Spring"))
		{
			int pickRandSpring = Random.Range(0, springClips.Length);
			AudioSource.PlayClipAtPoint(springClips[pickRandSpring],mainCamera.transform.position);
		}
		
		// Sets atEnd, which stops Move and jetpack control, then keeps a forward x speed of 2.
		if(col.CompareTag("EndGame"))
		{
			EndLevel1 endLevel = mainCamera.GetComponent<EndLevel1>();
			endLevel.EndLevel();
			gameScript.levelComplete = true;
			atEnd = true;

			anim.SetFloat("Speed", 0);
			rigidbody2D.velocity = new Vector2(2, rigidbody2D.velocity.y);



			
		}
		if(col.CompareTag("Enemy_Rocket"))
		{
			Destroy(col.gameObject);
			killFire();

		}
		if(col.CompareTag("Fire") && alive == true)
		{
			killFire();
		}
		if(col.CompareTag("Electricity") && alive == true)
		{
			killElectricity();
		}
		if(col.name.CompareTo("spikeball1") == 0 && alive == true)
		{
			kill();
		}
		if(col.name.CompareTo("EnemyGhost") == 0 && alive == true)
		{
			kill();
		}
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.CompareTag("Enemy") && alive == true)
		{
			kill();
		}
	}
	
	void OnTriggerStay2D(Collider2D col)
	{
		// Escalators push vertically until the vertical speed reaches 5 either way.
		if(col.CompareTag("Escalator_UP") && alive == true) 
		{
			if(rigidbody2D.velocity.y < 5)
			{
				rigidbody2D.AddForce(new Vector2(0,5));
			}
		}
		if(col.CompareTag("Escalator_DOWN") && alive == true) 
		{
			if(rigidbody2D.velocity.y > -5)
			{
				rigidbody2D.AddForce(new Vector2(0,-5));
			}

		}


	}

	public void triggerJump()
	{
		// On foot a jump needs floor contact and a re-armed canJump, so holding jump cannot repeat
		// it in the air.
		if((grounded && canJump) && isFlyingLevel == false)
		{
			
			if(!anim.GetCurrentAnimatorStateInfo(0).IsName("Jump")) 
			{
				anim.SetTrigger("Jump");
			}
			
			int pickRandJump = Random.Range(0, jumpClips.Length);
			AudioSource.PlayClipAtPoint(jumpClips[pickRandJump],mainCamera.transform.position);
			
			// Add a vertical force to the player.
			rigidbody2D.AddForce (new Vector2(0, jumpForce));
			canJump = false;
		}

		if(isFlyingLevel == true)
		{
			
			// On flying levels every call sets vertical speed to 3, with no grounding check.
			rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 3);
						
		}
	}

	public void toggleJetPack(bool isFlying)
	{
		isJetPackOn = isFlying;


	}
	
	void Move(float h)
	{
		if(onSlope)
		{
			if(rigidbody2D.velocity.y < -10)
			{
				// On a slope, falls faster than 10 downward grow by 1% each physics step, and
				// horizontal input is ignored.
				rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 1.01f * rigidbody2D.velocity.y);
			}
		}
		else
		{
			// The Speed animator parameter is set to the absolute value of the horizontal input.
			
			// If the player is changing direction (h has a different sign to velocity.x) or hasn't reached maxSpeed yet...
			if(h * rigidbody2D.velocity.x < maxSpeed)
				// ... add a force to the player.
				rigidbody2D.AddForce(Vector2.right * h * moveForce);
			
			// If the player's horizontal velocity is greater than the maxSpeed...
			if(Mathf.Abs(rigidbody2D.velocity.x) > maxSpeed)
				// ... set the player's velocity to the maxSpeed in the x axis.
				rigidbody2D.velocity = new Vector2(Mathf.Sign(rigidbody2D.velocity.x) * maxSpeed, rigidbody2D.velocity.y);
		}
	}

	public IEnumerator Taunt()
	{	
		// Check the random chance of taunting.
		float tauntChance = Random.Range(0f, 100f);
		// The taunt only waits; tauntChance above tauntProbability (50 of 100 by default) gives
		// about a 50% chance.
		if(tauntChance > tauntProbability)
		{		
			// Wait for tauntDelay number of seconds.
			yield return new WaitForSeconds(tauntDelay);
			

		}
	}

	public void triggerShoot()
	{

		if(isFlyingLevel == false)
		{
			anim.SetTrigger("Shoot");
			Vector3 getPosAdjustment = transform.position; 
			getPosAdjustment.y += 0.1f;
			
			if(facingRight == true)
			{
				getPosAdjustment.x += 0.3f;
				// Rockets spawn 0.3 ahead and 0.1 up, rotated 270 or 90 degrees to face the flight
				// direction at ±speed.
				Rigidbody2D bulletInstance = Instantiate(rocket, getPosAdjustment, Quaternion.Euler(new Vector3(0,0,270))) as Rigidbody2D; 
				bulletInstance.velocity = new Vector2(speed, 0); 
				// Parented under ObjectPool, which must exist in the scene or shooting throws.
				bulletInstance.transform.parent = ObjectPool.transform;
				
			}
			else
			{
				getPosAdjustment.x -= 0.3f;
				Rigidbody2D bulletInstance2 = Instantiate(rocket, getPosAdjustment, Quaternion.Euler(new Vector3(0,0,90))) as Rigidbody2D; 
				bulletInstance2.velocity = new Vector2(-speed, 0); 
				bulletInstance2.transform.parent = ObjectPool.transform;
				
			}

		}
		else if(poopTime < 0.0f)
		{
			int pickRandPoop = Random.Range(0, poopClips.Length);
			AudioSource.PlayClipAtPoint(poopClips[pickRandPoop],mainCamera.transform.position);
			anim.SetTrigger("Shoot");

			if(facingRight == true)
			{
				Quaternion poopRot = Quaternion.Euler(0,270,0);
				// The effect spawns 0.5 behind the facing direction at z 0 and is destroyed after
				// 2 seconds.
				ParticleSystem tempPoop = (ParticleSystem)Instantiate(poopParticles, new Vector3(transform.position.x - 0.5f, transform.position.y, 0), poopRot);
				tempPoop.transform.parent = transform;
				Destroy(tempPoop.gameObject, 2.0f);
			}
			else
			{
				Quaternion poopRot2 = Quaternion.Euler(0,90,0);
				ParticleSystem tempPoop2 = (ParticleSystem)Instantiate(poopParticles, new Vector3(transform.position.x + 0.5f, transform.position.y, 0), poopRot2);
				tempPoop2.transform.parent = transform;
				Destroy(tempPoop2.gameObject, 2.0f);
			}

			poopTime = 2.0f;
		}


	}
	
	public void Flip ()
	{
		// Switch the way the player is labelled as facing.
		facingRight = !facingRight;
		
		// Multiply the player's x local scale by -1.
		Vector3 theScale = transform.localScale;
		// Negating x scale mirrors the sprite and all child transforms.
		theScale.x *= -1;

		transform.localScale = theScale;
	}
}
