using UnityEngine;

/// <summary>
/// "EnemyAlien_Sweeper": each rocket hit costs one hit point, and it is destroyed once none is left.
/// </summary>
public class EnemyScript_AlienSweeper : MonoBehaviour {
	public int hitPoints;

	public void Hurt(){
		hitPoints--;
		if(hitPoints <= 0){
			Destroy(gameObject);
		}
	}
}
