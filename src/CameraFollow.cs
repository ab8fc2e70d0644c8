using UnityEngine;

/// <summary>
/// On the "MainCamera": keeps the player's x and y and its own z while isFollowing is on.
/// </summary>
public class CameraFollow : MonoBehaviour {

	public bool isFollowing = true;
	private Transform player;

	void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform;
	}

	void Update () {
		if(isFollowing){
			transform.position = new Vector3(player.position.x, player.position.y, transform.position.z);
		}
	}
}
