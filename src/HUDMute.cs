/*
 * Mirrors the global mute flag in a checkbox, showing a background only while unchecked.
 */
using UnityEngine;

public class HUDMute : MonoBehaviour
{
	public UISprite background;
	
	UICheckbox checkbox;
	
	void Start()
	{
		checkbox = GetComponent<UICheckbox>();
		// load current mute setting
		checkbox.isChecked = AudioManager.isMuted;
		// subscribe to state change                                   
		checkbox.onStateChange += AudioManager.Mute;
		// The handlers are added after the checkbox is set from AudioManager, so loading the saved
		// state calls neither of them.
		checkbox.onStateChange += StateChange;
		background.gameObject.SetActive(!checkbox.isChecked);
	}
	
	void StateChange(bool state)
	{
		background.gameObject.SetActive(!state);
	}
	
}
