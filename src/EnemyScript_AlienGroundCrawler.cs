using UnityEngine;

/// <summary>
/// "Enemy_AlienGroundCrawler": each rocket hit costs one hit point, and it is destroyed once none is left.
/// </summary>
public class EnemyScript_AlienGroundCrawler : MonoBehaviour {
	public int hitPoints;

	public void Hurt(){
		hitPoints--;
		if(hitPoints <= 0){
			Destroy(gameObject);
		}
	}
}
