/*
 * Moves a material's texture offset to sin(time/5) on both axes, while the renderer is enabled,
 * for a slow lava drift.
 */
using UnityEngine;

public class LavaScript : MonoBehaviour {
	public int materialIndex = 0;
	public string textureName = "_MainTex";
	Vector2 uvOffset = Vector2.zero;
	
	void FixedUpdate () {
		uvOffset = new Vector2(Mathf.Sin(Time.time / 5), Mathf.Sin(Time.time / 5));
		if (renderer.enabled) {
			renderer.materials[materialIndex].SetTextureOffset(textureName, uvOffset);
		}
	}
}
