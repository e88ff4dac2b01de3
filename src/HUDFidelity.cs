/*
 * Links a checkbox to the graphics quality level and shows a background sprite only while it is
 * unchecked.
 */
using UnityEngine;

public class HUDFidelity : MonoBehaviour {

	public UISprite background;
	
	UICheckbox checkbox;
	
	void Start () 
	{
		checkbox =  GetComponent<UICheckbox>();
		// subscribe to state change                                   
		checkbox.onStateChange += StateChange;
		background.gameObject.SetActive(!checkbox.isChecked);
	}
	
	void StateChange(bool state)
	{
		background.gameObject.SetActive(!state);
		if(state) {
			// Checked selects quality level 1; unchecked selects level 0.
			QualitySettings.SetQualityLevel(1);
		}
		else {
			QualitySettings.SetQualityLevel(0);	
		}
	
	}
}
