/*
 * Randomises each smoke puff when it spawns: its yaw, a slight height stretch and its texture
 * offset.
 */
using UnityEngine;

public class WispySmoke : MonoBehaviour {

	void Start () {
	
		transform.Rotate(0f, Random.value * 360f, 0f);
		transform.localScale += Vector3.up * Random.Range(-0.1f, 0.1f);
		
		renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, Random.value));
	}
	
}
