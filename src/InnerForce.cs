using UnityEngine;

public class InnerForce : MonoBehaviour
{
	void OnTriggerEnter( Collider other )
	{
		// set re vulnerable objects in a flying state
		ITwisterVunerable vulnerableObject = (ITwisterVunerable)other.GetComponent( typeof(ITwisterVunerable) );
		if( vulnerableObject != null )
		{
			vulnerableObject.Fling();
		}
		
		// if there is a rigidbody, fling them into the sky 
		if( other.rigidbody != null )
		{
			// A single strong upward kick on entry. OnTriggerStay then adds a smaller lift of 70
			// every physics step while the object stays inside.
			other.rigidbody.AddForceAtPosition( Vector3.up * 2000.0f, transform.position );
		}
	}
	
	void OnTriggerStay( Collider other )
	{
		if( other.rigidbody != null )
		{
			other.rigidbody.AddForceAtPosition( Vector3.up * 70.0f, transform.position );
		}
	}
}
