/*
 * Controls a fired rocket, which lives for 1.6 seconds. On entering an Enemy-tagged trigger, it
 * calls Hurt on the enemy script that matches the collider's name, then explodes. On environment
 * or Explosive objects, it explodes and destroys them as well. OnExplode spawns explosionNoText
 * only for the Explosive tag and explosionText otherwise.
 */
using UnityEngine;

public class Rocket : MonoBehaviour {

	public GameObject explosionText;
	public GameObject explosionNoText;
	public AudioClip[] explosionClips;
	public AudioClip[] fireClips;

	private GameObject mainCamera;
	private bool exploded;

	void Start()
	{
		// Removes the rocket after 1.6 seconds even if it never hits anything.
		Destroy(gameObject, 1.6f);
		mainCamera = GameObject.FindGameObjectWithTag ("MainCamera");
		// The integer Random.Range excludes its upper bound, so the index stays inside fireClips,
		// which needs at least one clip.
		int pickRandFireSound = Random.Range(0, fireClips.Length);
		AudioSource.PlayClipAtPoint(fireClips[pickRandFireSound],mainCamera.transform.position, 0.5f);
	}

	void OnExplode(string collisionTag)
	{	
		exploded = true;
		// Both branches pick a random z rotation between 0 and 360 degrees and play one random
		// explosion clip at the camera position, at default volume rather than the 0.5 used for
		// the firing sound.
		if(collisionTag.CompareTo("Explosive") == 0)
		{
			float randomRotation = Random.Range(0.0f,360.0f);
			Quaternion rot = Quaternion.Euler(0,0,randomRotation);
			
			int pickRandExplodeSound = Random.Range(0, explosionClips.Length);
			AudioSource.PlayClipAtPoint(explosionClips[pickRandExplodeSound],mainCamera.transform.position);

			Instantiate(explosionNoText, transform.position, rot);
		}
		else
		{
			float randomRotation = Random.Range(0.0f,360.0f);
			Quaternion rot = Quaternion.Euler(0,0,randomRotation);

			int pickRandExplodeSound = Random.Range(0, explosionClips.Length);
			AudioSource.PlayClipAtPoint(explosionClips[pickRandExplodeSound],mainCamera.transform.position);

			Instantiate(explosionText, transform.position, rot);
		}
		
	}
	
	
	void OnTriggerEnter2D (Collider2D col) {
		
		// Destroy is deferred, so a rocket touching several targets in one step explodes on the first only.
		if(exploded) return;
		string tag = col.tag;
		if(col.CompareTag("Enemy"))
		{
			// Names must match exactly, so a collider with any other name gets no Hurt call but
			// still makes the rocket explode.
			if(col.name.Equals("Enemy_Avacado"))
			{
				col.gameObject.GetComponent<EnemyScript_Avacado>().Hurt();
			}
			if(col.name.Equals("micro_dragon"))
			{
				col.gameObject.GetComponent<EnemyScript_FlyingDragon>().Hurt();
			}
			if(col.name.Equals("micro_werewolf"))
			{
				col.gameObject.GetComponent<EnemyScript_Warewolf>().Hurt();
			}
			if(col.name.Equals("EnemyGhost"))
			{
				col.gameObject.GetComponent<EnemyScript_Ghost>().Hurt();
			}
			if(col.name.Equals("EnemyMummy"))
			{
				col.gameObject.GetComponent<EnemyScript_Mummy>().Hurt();
			}
			if(col.name.Equals("EnemyOrc"))
			{
				col.gameObject.GetComponent<EnemyScript_Orc>().Hurt();
			}
			if(col.name.Equals("EnemySkeleton"))
			{
				col.gameObject.GetComponent<EnemyScript_Skeleton>().Hurt();
			}
			if(col.name.Equals("EnemyAlien_TriPod"))
			{
				col.gameObject.GetComponent<EnemyScript_AlienTriPod>().Hurt();
			}
			if(col.name.Equals("Enemy_AlienGroundCrawler"))
			{
				col.gameObject.GetComponent<EnemyScript_AlienGroundCrawler>().Hurt();
			}
			if(col.name.Equals("Enemy_Alien_UFO"))
			{
				col.gameObject.GetComponent<EnemyScript_AlienUFO>().Hurt();
			}
			if(col.name.Equals("EnemyAlien_Sweeper"))
			{
				col.gameObject.GetComponent<EnemyScript_AlienSweeper>().Hurt();
			}
			if(col.name.Equals("EnemyBuffalo"))
			{
				col.gameObject.GetComponent<EnemyScript_Buffalo>().Hurt();
			}
			
			// The enemy object is not destroyed here, unlike in the environment and Explosive
			// cases.
			OnExplode(tag);
			Destroy(gameObject);

		}
		if(col.CompareTag("environment"))
		{
			OnExplode(tag);
			Destroy(gameObject);
			Destroy(col.gameObject);
		}
		if(col.CompareTag("Explosive"))
		{
			// The tag is Explosive here, so OnExplode spawns the explosion without text.
			OnExplode(tag);
			Destroy(gameObject);
			Destroy(col.gameObject);
		}
	}

}
