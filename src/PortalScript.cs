/*
 * Teleports the player to the position of transformToSendTo when it first enters this trigger,
 * plays this object's audio, and moves the main camera to the same x and y while keeping the
 * camera's z.
 */
using UnityEngine;

public class PortalScript : MonoBehaviour
{
	public GameObject transformToSendTo;
	GameObject gameCamera;
	private bool hasBeenUsed;

	// Use this for initialization
	void Start()
	{
		gameCamera = GameObject.FindGameObjectWithTag ("MainCamera");
		hasBeenUsed = false;
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	
	void OnTriggerEnter2D (Collider2D col) {
		if(transformToSendTo != null)
		{

			if(hasBeenUsed == false)
			{
				if(col.CompareTag("Player"))
				{
					audio.Play();
					col.gameObject.transform.position = transformToSendTo.transform.position;
					gameCamera.transform.position = new Vector3(transformToSendTo.transform.position.x, transformToSendTo.transform.position.y, gameCamera.transform.position.z);
					// Each portal works once; later entries do nothing.
					hasBeenUsed = true;
				}
			}
		}
	}
}
