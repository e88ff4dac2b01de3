/*
 * Drives a spawned tornado: each physics step it moves forward at m_speed, shifts its heading by
 * up to 5 degrees every smalltimeVariation seconds, and picks a new random heading every
 * TimeBetweenReAiming seconds. Once liveTime has passed, Update starts a finish phase. In that
 * phase FixedUpdate lifts the tornado, fades its particle emission and whistle over
 * finishDuration, then notifies GameManager and destroys itself.
 */
using UnityEngine;

public class TornadoLogic : MonoBehaviour
{
	
	//Tornado ReAiming

	public float TimeBetweenReAiming = 10;
	float aimTimer;

	public float smalltimeVariation = 1;
	float smallTimer;

	public float liveTime = 10;
	public float m_speed = 10;

	float spawnTime;
	bool finishTriggered;
	public float finishDuration = 8;
	float finishTimer;
	
	ParticleSystem[] particleSystems;
	float[] orgEmissionRates;

	public AudioClip tornadoSound;
	AudioSource whistle;

	// Use this for initialization
	void Start (){
		// record time of spawn
		spawnTime = Time.time;
		finishTriggered = false;

		// warn if the lifeTime is too short
		if(liveTime < 1)
			Debug.LogWarning("Tornado spawned with live time < 0");
		// gather particle systems
		particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
		orgEmissionRates = new float[particleSystems.Length];

		// record orginal emmission rates
		for (int i = 0; i < particleSystems.Length; i++) {
			// The original rates let the finish phase remove a fixed share of each rate per step.
			orgEmissionRates[i] = particleSystems[i].emissionRate;
		}

		
		whistle = gameObject.GetComponent<AudioSource>();
		aimTimer = Time.time + TimeBetweenReAiming;
	}

	void Finish() {
		transform.position += Vector3.up * 1;
		for (int i = 0; i < particleSystems.Length; i++) {
			// Subtracts rate divided by duration each second: a rate of 80 over 8 s drops by 10
			// each second and reaches zero as the timer ends.
			particleSystems[i].emissionRate -= orgEmissionRates[i] / finishDuration * Time.deltaTime;
		}
		whistle.volume -= Time.deltaTime / finishDuration;
		if(finishTimer < Time.time) 
		{
			// unlock summoning
			GameManager.Singleton.TornadoEnd();
			whistle.Stop();
			// destroy
			Destroy( gameObject );
		}
	}

	void Update() {
        // check for expiry
		if( spawnTime + liveTime < Time.time && finishTriggered == false ) 
		{
			finishTriggered = true;
			// Sets the finish deadline; the flag stops it from being reset each frame.
			finishTimer = Time.time + finishDuration;
		}
	}

	 
	void FixedUpdate(){
		if(finishTriggered) {
			Finish();
			return;
		}
		if( aimTimer < Time.time)
		{
			// randomise the tornadoes direction.
			float randY = Random.Range(0f, 360f);
			transform.rotation = Quaternion.Euler(new Vector3(0, randY, 0));
			aimTimer = Time.time + TimeBetweenReAiming;
		}

		if(smallTimer < Time.time)
		{
			float yRot = transform.rotation.eulerAngles.y;
			float randRot = Random.Range(yRot - 5, yRot + 5);
			transform.rotation = Quaternion.Euler(new Vector3(0, randRot, 0));
			
			smallTimer = Time.time + smalltimeVariation;
		}
		
		transform.Translate(Vector3.forward * m_speed * Time.deltaTime);
	}
}
