using UnityEngine;
using System.Collections;

[RequireComponent (typeof(Collider))]
[RequireComponent (typeof(Rigidbody))]
/// <summary>
/// Very simple way this cow moves and animates.
/// </summary>
public class CowMovement : MonoBehaviour
{
	public float idleTime;
	public float idleTimeVariation;

	public float moveTime;
	public float moveTimeVariation;

	public float moveSpeed;

	private bool rotating;
	private float curAngle;

	private float timer;
	private bool isIdle = true;

	void OnEnable ()
	{
		// While walking, the cow is kinematic and a trigger, so it moves by Translate and notices
		// obstacles through OnTriggerEnter.
		collider.isTrigger = true;
		rigidbody.isKinematic = true;

		isIdle = true;
		// The idle time is idleTime plus or minus idleTimeVariation; for example, 3 with a
		// variation of 1 gives between 2 and 4 seconds.
		timer = Time.time + idleTime + Random.Range (-idleTimeVariation, idleTimeVariation);

	}

	void OnDisable ()
	{
		collider.isTrigger = false;
		rigidbody.isKinematic = false;

		isIdle = false;
		timer = Time.time;
	}

	void Update ()
	{
		//If it's waiting to move, wait
		if (isIdle && timer < Time.time) {
			isIdle = false;
			timer = Time.time + moveTime + Random.Range (-moveTimeVariation, moveTimeVariation);
				animation.CrossFade("Walk", 0.6f);
		} 
		//Switch back
		else if (!isIdle && timer < Time.time) {
			isIdle = true;
			timer = Time.time + idleTime + Random.Range (-idleTimeVariation, idleTimeVariation);
				animation.CrossFade("Idle", 1);
		}
		//If we're supposed to be moving
		else if (!isIdle && !rotating) {
			transform.Translate (Vector3.forward * Time.deltaTime * moveSpeed);
		}

	}

	void OnTriggerEnter (Collider col)
	{
		//Turn when we hit anything but the ground
		if (col.gameObject.layer != LayerMask.NameToLayer ("Terrain")) {
			StartCoroutine (Turn (90));
		}
	}

	/// <summary>
	/// When we collide with something, we turn
	/// </summary>
	IEnumerator Turn (float angle)
	{
		if (rotating) {
			yield break;
		}
		curAngle = transform.eulerAngles.y;
		if (isIdle) {
				animation.CrossFade("Walk", 0.2f);
		}

		rotating = true;

		float newAngle = curAngle + angle;
		// The cow turns at 50 degrees per second, so a 90 degree turn takes about 1.8 seconds.
		while (curAngle < newAngle) {
			curAngle = Mathf.MoveTowards (curAngle, newAngle, 50 * Time.deltaTime);
			transform.rotation = Quaternion.Euler (0, curAngle, 0);
			yield return null;
		}

		rotating = false;

		if (isIdle) {
				animation.CrossFade("Idle", 0.2f);
		}
	}


}
