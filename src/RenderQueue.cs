/*
 * On start, sets this renderer's material instance to draw in render queue renderQ.
 */
using UnityEngine;

public class RenderQueue : MonoBehaviour {

	public int renderQ = 4000;
	
	void Start () {
		renderer.material.renderQueue = renderQ;
	}

}
