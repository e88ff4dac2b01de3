using UnityEngine;

using System.Collections;

public interface ILightsUp
{
	void TurnLightOn (bool flicker);

	void TurnLightOff (bool flicker);
}

/// <summary>
/// A house is a type of base object, with special behavior when it's picked up by the twister.
/// You can turn it's interior lights on and off, and switch between broken and non broken states
/// </summary>
public class House : SplitObject, ILightsUp
{
	public GameObject smoke;
	public bool lightsOn;

	public override void Start ()
	{
		// Houses start with their lights off; the titles sequence then turns them on through
		// ILightsUp.
		renderer.material.shaderKeywords = new string[1] { "EMISSION_OFF" };
		base.Start ();
	}

	public override void EnablePhysics ()
	{
		base.EnablePhysics ();
		Destroy (smoke);
	}

	public override void Fling ()
	{
		base.Fling ();
		TurnLightOff (true);
	}

	IEnumerator SwitchLights (bool state)
	{
		// Each house waits a random 0 to 2 seconds before switching, so lights in a group change
		// at staggered times. The flicker argument is ignored.
		yield return new WaitForSeconds (Random.value * 2);

		renderer.material.shaderKeywords = new string[1] { state ? "EMISSION_ON" : "EMISSION_OFF" };

	}

	public void TurnLightOn (bool flicker = true)
	{
		//Flip the switch :)
		StartCoroutine (SwitchLights (true));
	}

	public void TurnLightOff (bool flicker = true)
	{
		//And the switch OFF!
		StartCoroutine (SwitchLights (false));
	}


}
