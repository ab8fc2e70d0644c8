using UnityEngine;

public class PlatformColision : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	

	void OnTriggerEnter2D (Collider2D col) {
		if(col.CompareTag("Player"))
		{
			// Overwrites the player's velocity rather than adding force, so any forward speed is
			// lost and the player is pushed left at 5 units per second.
			col.attachedRigidbody.velocity = new Vector2(-5,0);
		}
	}
}
