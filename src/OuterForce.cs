using UnityEngine;

public class OuterForce : MonoBehaviour
{
	public float power = 50.0f;
	float colliderSize;
	public AnimationCurve forceCurve;

	 
	// Use this for initialization
	void Start(){
		// Needs a SphereCollider on this object. With any other collider the cast gives null and
		// Start throws.
		colliderSize = ( gameObject.collider as SphereCollider ).radius;
	}
	
	protected void Suck( Collider other )
	{
		if( other.rigidbody != null )
		{
			// Here we figure out the direction towards the attractor
			// from the object we want to suck
			Vector3 them = transform.position - other.rigidbody.transform.position;
			Vector3 dir = them.normalized;

			// calculate squared distance from center
			float dist = them.sqrMagnitude; 	

			// find a force in a curve depending on the distance
			float forceFactor = forceCurve.Evaluate( dist / ( colliderSize * colliderSize ) );

			// keep the force horizontal
			dir.y = 0.0f; 

			// apply force
			other.rigidbody.AddForce( dir * ( power * forceFactor ) );
		}
	}
	
	void OnTriggerEnter( Collider other )
	{
		// set vulnerable objects as being sucked
		ITwisterVunerable vulnerableObject = (ITwisterVunerable)other.GetComponent( typeof(ITwisterVunerable) );
		if( vulnerableObject != null )
		{
			vulnerableObject.isBeingSucked = true;
			vulnerableObject.Suck( transform );
		}
		
		// apply suction to the object
		Suck( other );
	}
	
	void OnTriggerStay( Collider other ) {
		Suck( other );
	}
	
	void OnTriggerExit( Collider other )
	{
		// unlock any vulnerable objects that leave
		ITwisterVunerable vulnerableObject = (ITwisterVunerable)other.GetComponent( typeof(ITwisterVunerable) );
		if( vulnerableObject != null )
		{
			vulnerableObject.isBeingSucked = false;
		}
	}

}
