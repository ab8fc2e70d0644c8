/*
 * Pushes a barrel forward with a constant force and sets its audio pitch from its speed. Once it
 * touches the "StopBarrel" trigger, it stops being pushed, gains drag, spawns attached fire and is
 * destroyed 2 s later.
 */
using UnityEngine;

public class IndianaJones_Barrel : MonoBehaviour {
	
	private Transform playerTransform;
	private bool doAddForce = true;
	public GameObject fireParticles;
	public float burnTime;

	
	void Start(){
		playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		CircleCollider2D[] cols = GetComponents<CircleCollider2D>();
		foreach(CircleCollider2D col in cols){
			if(!col.isTrigger){
				// Only solid colliders ignore the player. Trigger colliders still report contact
				// with the player.
				Physics2D.IgnoreCollision(col, playerTransform.collider2D);
			}
		}
		audio.Play();
	}
	
	void FixedUpdate () {
		burnTime -= Time.deltaTime;
		if(doAddForce)
			rigidbody2D.AddForce(new Vector2(.97f, 0));
		else{
			rigidbody2D.drag = 1;
		}
		if(gameObject != null){
			// The pitch follows horizontal speed, so a velocity of 3 on x gives pitch 1.
			audio.pitch = rigidbody2D.velocity.x / 3;
		}
		if(!doAddForce && burnTime < 0){
			DestroyImmediate(gameObject);
		}
	}
	
	void OnTriggerEnter2D(Collider2D col){
		if(col.name.CompareTo("StopBarrel") == 0){
			doAddForce = false;
			burnTime = 2;
			Quaternion particleRotation = Quaternion.Euler(0f, 0f, Random.Range(0f, 360f));
			GameObject fire = Instantiate(fireParticles, transform.position, particleRotation) as GameObject;
			fire.transform.parent = transform;
			
			audio.Stop();
		}
	}
}
