/*
 * On start, overlays camTex on the camera and fades it out over time seconds.
 */
using UnityEngine;

public class CamFadeIn : MonoBehaviour {

	public float time;
	public Texture2D camTex;

	void Start()
	{
		iTween.CameraFadeAdd(camTex);
		iTween.CameraFadeFrom (1.0f, time);
	}
}
