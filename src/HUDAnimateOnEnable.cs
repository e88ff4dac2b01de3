using UnityEngine;
using System.Collections;

public class HUDAnimateOnEnable : MonoBehaviour 
{
	public float duration;
	
	public float delay;
	
	public AudioClip popSound;
	
	TweenScale ts;	
	
	void Awake() 
	{
		// use tween scale to animate object on enable
		ts =  gameObject.AddComponent<TweenScale>();
		ts.enabled = false;
		ts.method = UITweener.Method.BackOut;
		ts.duration = duration;
		ts.delay = delay;
		ts.from = Vector3.zero;
		ts.to = transform.localScale;	// current stae object is initialized with is the one we want to animate to
	}

	void OnEnable() 
	{
		ts.Play(true);
		
		StartCoroutine( DelayReset() );
		if(popSound)
			NGUITools.PlaySound(popSound);
	}
	
	public void Disable() 
	{
		ts.Play(false);
		
		StartCoroutine( DelayDisable() );
	}
	
	IEnumerator DelayDisable()
	{
		// Waits for the reverse tween, delay plus duration, with 0.1 seconds to spare before
		// deactivating.
		yield return new WaitForSeconds(delay + duration + 0.1f);
		NGUITools.SetActive(gameObject, false);
	}
	
	IEnumerator DelayReset()
	{
		// Keeps the object at zero scale while the tween's delay runs, instead of showing it at
		// full size.
		yield return new WaitForEndOfFrame();
		transform.localScale = Vector3.zero;
	}
}
