/*
 * Drives the intro scene's character without input. It sets a constant x velocity of 4 and checks
 * for ground with two linecasts. A short ray ahead fires rockets at boxes and barrels and jumps
 * over death colliders and enemies. At the start, the four named enemies are put into looping
 * taunt or laugh animations. Past x 260 the intro scene reloads, which restarts the loop.
 */
using UnityEngine;

public class IntroScript : MonoBehaviour {
	private Animator anim;
	public float jumpForce = 1000f;
	public float speed = 200f;
	private Transform groundCheck_Front;
	private Transform groundCheck_Back;
	private bool grounded;
	private bool canJump;
	public AudioClip[] jumpClips;
	private GameObject mainCamera;
	private float jumpTime;
	private float shootWait;
	public Rigidbody2D rocket;
	
	private Animation skeletonAnimation;
	private Animation buffaloAnimation;
	private Animation ghostAnimation;
	private Animation orcAnimation;
	
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
		anim.SetFloat("Speed", 3);
		groundCheck_Front = transform.Find("groundCheck_Front");
		groundCheck_Back = transform.Find("groundCheck_Back");
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		
		skeletonAnimation = GameObject.Find("EnemySkeleton").GetComponentInChildren<Animation>();
		skeletonAnimation["skeleton_laugh"].wrapMode = WrapMode.Loop;
		skeletonAnimation.Play("skeleton_laugh");
		
		buffaloAnimation = GameObject.Find("EnemyBuffalo").GetComponentInChildren<Animation>();
		buffaloAnimation["buffalo_taunt"].wrapMode = WrapMode.Loop;
		buffaloAnimation.Play("buffalo_taunt");
		
		ghostAnimation = GameObject.Find("EnemyGhost").GetComponentInChildren<Animation>();
		ghostAnimation["ghost_laugh_new"].wrapMode = WrapMode.Loop;
		ghostAnimation.Play("ghost_laugh_new");
		
		orcAnimation = GameObject.Find("EnemyOrc").GetComponentInChildren<Animation>();
		orcAnimation["orc_laugh"].wrapMode = WrapMode.Loop;
		orcAnimation.Play("orc_laugh");
	}
	
	void FixedUpdate () {
		jumpTime -= Time.deltaTime;
		shootWait -= Time.deltaTime;
		
		// The character counts as grounded if either line from its position to a ground-check
		// child hits the "floor" layer. 1 << layer turns the layer index into a mask bit.
		grounded = Physics2D.Linecast(transform.position, groundCheck_Front.position, 1 << LayerMask.NameToLayer("floor")) 
			|| Physics2D.Linecast(transform.position, groundCheck_Back.position, 1 << LayerMask.NameToLayer("floor"));

		rigidbody2D.velocity = new Vector2(4, rigidbody2D.velocity.y);
		// canJump is set again only on contact with the ground, which allows one jump per landing.
		if(!canJump && grounded){
			canJump = true;
		}
		checkForObstacles();
	}
	
	public void triggerJump(){
		if(grounded && canJump && jumpTime < 0){
			// The animator trigger is skipped while the Jump state is active, but the force and
			// sound below still apply.
			if(!anim.GetCurrentAnimatorStateInfo(0).IsName("Jump")) { // Do not jump if already jumping
				anim.SetTrigger("Jump");
			}
			int index = Random.Range(0, jumpClips.Length);
			// The clip is played at the camera's position, not at the character's.
			AudioSource.PlayClipAtPoint(jumpClips[index], mainCamera.transform.position);
			rigidbody2D.AddForce(new Vector2(0, jumpForce));
			canJump = false;
			// A cooldown of 1 s stops a second jump while the ray still sees the same obstacle.
			jumpTime = 1;
		}
	}
	
	private void triggerShoot(){
		if(shootWait < 0){
			anim.SetTrigger("Shoot");
			Vector3 shootPoint = transform.position;
			shootPoint.y += .1f;
			shootPoint.x += .3f;
			// The rocket spawns 0.3 units right of and 0.1 units above the character, rotated 270°
			// on z, and moves at speed along x. shootWait limits firing to one rocket per second.
			Rigidbody2D rocketInstance = Instantiate(rocket, shootPoint,
                Quaternion.Euler(new Vector3(0, 0, 270))) as Rigidbody2D;
			rocketInstance.velocity = new Vector2(speed, 0);
			shootWait = 1;
		}
	}
	
	public void checkForObstacles(){
		if(transform.position.x > 260){
			Application.LoadLevel("IntroScene");
		}
		// The ray starts 0.8 units ahead and is 2 units long, so it covers x+0.8 to x+2.8.
		RaycastHit2D[] hit = Physics2D.RaycastAll(new Vector2(transform.position.x + .8f, transform.position.y), Vector2.right, 2);
		for(int i = 0; i < hit.Length; i++){
			if(hit[i].transform.name.CompareTo("Box") == 0){
				triggerShoot();
			}
			if(hit[i].transform.name.CompareTo("Barrel") == 0){
				triggerShoot();
			}
			// The jump distances are measured from the character to the hit point: under 1.3 for
			// death colliders and under 1.9 for enemies.
			if(hit[i].transform.name.CompareTo("DeathColider") == 0 &&
				Vector3.Distance(transform.position, hit[i].point) < 1.3f){
				triggerJump();
			}
			if(hit[i].transform.tag.CompareTo("Enemy") == 0 &&
				Vector3.Distance(transform.position, hit[i].point) < 1.9f){
				triggerJump();
			}
		}
		Debug.DrawLine(new Vector2(transform.position.x + .8f, transform.position.y), new Vector2(transform.position.x + 2, transform.position.y));
	}
}
