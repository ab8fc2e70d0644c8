using UnityEngine;

/// <summary>
/// "micro_werewolf": each rocket hit costs one hit point, and it is destroyed once none is left.
/// </summary>
public class EnemyScript_Warewolf : MonoBehaviour {
	public int hitPoints;

	public void Hurt(){
		hitPoints--;
		if(hitPoints <= 0){
			Destroy(gameObject);
		}
	}
}
