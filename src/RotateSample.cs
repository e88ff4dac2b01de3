using UnityEngine;

//
//	This sample file is meant to be put on an object to 
//	make it rotate about its axis smootly and consistently.
//

public class RotateSample : MonoBehaviour
{
	public Vector3 amount;
	
	void Update(){
		// Scaling by deltaTime makes amount a rate in degrees per second, whatever the frame rate.
		transform.Rotate( amount * Time.deltaTime );
	}
}
