/*
 * Keeps a plane parented to the main camera and tints its additive material from black toward
 * flashColor along lightningCrv during each strike, while lightningSound plays. After a strike
 * ends, a random delay between the min and max counts down in LateUpdate, and the next strike
 * starts when it runs out.
 */
using UnityEngine;

public class Lightning : MonoBehaviour {

	public float lightningTime = 3.0f;
	public float lightningDelayMin = 5.0f;
	public float lightningDelayMax = 9.0f;
    public AnimationCurve lightningCrv;
    public Color flashColor = Color.white;
	public AudioClip lightningSound;
	public Shader additiveShader;
	private float nextStrikeTime = 0.0f;
	private float lightningTimer = -1.0f;


	private GameObject CamFade;
	
	// Use this for initialization
	public void OnEnable () {
		CamFade = GameObject.CreatePrimitive(PrimitiveType.Plane);
		CamFade.transform.parent = Camera.main.transform;
		// Puts the plane just past the near clip plane and turns it 90 degrees about X so it
		// stands across the view.
		CamFade.transform.localPosition = new Vector3(0, 0, Camera.main.nearClipPlane+0.1f);
		CamFade.transform.localRotation =  Quaternion.Euler(90, 0, 0);
		
		CamFade.renderer.material = new Material(additiveShader);

		LightningStrike();
	}

	public void OnDisable()
	{
		// The plane is destroyed on disable, and OnEnable makes a new one the next time.
		if (CamFade)
			Destroy (CamFade);
	}

	public void OnDestroy()
	{
		if (CamFade)
			Destroy (CamFade);	
	}
	
	public void LightningStrike()
	{
		audio.PlayOneShot(lightningSound);
		lightningTimer = Time.time + lightningTime;
		nextStrikeTime = 0.0f;
	}
	
	private void UpdateLightning()
	{
		// fade runs from 0 to 1 across the strike; with lightningTime 3 and 1 second left, fade is
		// 1 - 1/3, about 0.67.
		float fade = 1.0f - (lightningTimer - Time.time) / lightningTime;
		float eval = lightningCrv.Evaluate(fade);
		
		CamFade.renderer.material.color = Color.Lerp(Color.black, flashColor, eval);
		
		if (lightningTimer < Time.time)
		{
			// -1 marks that no strike is running.
			lightningTimer = -1.0f;
			nextStrikeTime = Random.Range(lightningDelayMin, lightningDelayMax);
        }
	}

	void LateUpdate () 
	{
		audio.mute = AudioManager.isMuted;
		// A negative value means the delay has run out, zero means a strike is running or none is
		// scheduled, and a positive value is still counting down.
		if (nextStrikeTime < 0.0f)
		{
			LightningStrike();
		}
		else if (nextStrikeTime > 0.0f)
		{
			nextStrikeTime-=Time.deltaTime;
		}

		if (lightningTimer > -1.0f)
		{
			UpdateLightning();
		}
	}
}
