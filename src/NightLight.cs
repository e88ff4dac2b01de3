/*
 * Switches a light object on or off, either at once or with a flicker. The flicker hides the
 * renderer, waits a random start delay of up to 0.2 seconds, then toggles the renderer at random
 * short intervals until about 0.8 seconds have been counted.
 */
using UnityEngine;
using System.Collections;

public class NightLight : MonoBehaviour, ILightsUp {

	public void TurnLightOff(bool flicker)
	{
		// Coroutines cannot start on an inactive object, and a light that is already off needs
		// nothing.
		if (gameObject.activeSelf)
		{
			if (flicker)
			{
				StartCoroutine(FlickerOff());
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}
	
	public void TurnLightOn (bool flicker)
	{
		// Activating first lets the flicker coroutine run on this object.
		gameObject.SetActive(true);
		
		if (flicker)
		{
			StartCoroutine(FlickerOn());
		}
	}

	IEnumerator FlickerOn()
	{
		float timeSinceStart = 0;
		float timeToTake = 0.8f;
		
		float random = Random.value * 0.2f;

		renderer.enabled = false;
		
		yield return new WaitForSeconds(random);
		
		while (timeSinceStart < timeToTake)
		{
			// Each pass adds the frame time plus two random waits of 0.03 to 0.08 seconds, and it
			// ends with the renderer enabled.
			timeSinceStart+=Time.deltaTime;
			float waitTime = Random.Range(0.03f, 0.08f);
			yield return new WaitForSeconds(waitTime);
			
			timeSinceStart+=waitTime;
			
			renderer.enabled = false;
			
			waitTime = Random.Range(0.03f, 0.08f);
			yield return new WaitForSeconds(waitTime);
			
			timeSinceStart+=waitTime;
			
			renderer.enabled = true;
			
			yield return null;
		}
	}
	
	IEnumerator FlickerOff()
	{
		float timeSinceStart = 0;
		float timeToTake = 0.8f;
		
		float random = Random.value * 0.2f;

		renderer.enabled = false;
		
		yield return new WaitForSeconds(random);
		
		while (timeSinceStart < timeToTake)
		{
			timeSinceStart+=Time.deltaTime;
			float waitTime = Random.Range(0.03f, 0.08f);
			yield return new WaitForSeconds(waitTime);

			timeSinceStart+=waitTime;
			
			renderer.enabled = false;

			waitTime = Random.Range(0.03f, 0.08f);
			yield return new WaitForSeconds(waitTime);
			
			timeSinceStart+=waitTime;
			
			renderer.enabled = true;

			yield return null;
		}
		
		// The renderer is left enabled, so the next TurnLightOn without flicker shows it.
		gameObject.SetActive(false);
	}
}
