using UnityEngine;

/// <summary>
/// Car is a base object with special behavior when it's flung.
/// It stops the engine and removes the movement of the object.
/// </summary>
public class Car : BaseObject
{
	public override void EnablePhysics ()
	{
		// The physics setup has to finish before the path mover is removed, so the car keeps its
		// rigidbody once its iTween movement is stopped.
		base.EnablePhysics ();
		
		MoveAlongPath m = GetComponent<MoveAlongPath> ();
		if (m) {
			//Stop the move tween
			Destroy (m);
			iTween.Stop (this.gameObject);
		}
	}

}
