using UnityEngine;
using System.Collections;

/// <summary>
/// A cow, this being the only playble prop in the game, has a unique behavior
/// when being messed with.
/// In addition to score stats, it also goes into outerspace, and revives after a few seconds if the cow has settled outside of the player's grasp
/// </summary>
public class Cow : BaseObject
{
	#region 
	/* The Cow (or player character, basically) is the only Base Object
	 * object that doesn't have physics enabled when it's grabbed by the twister.
	 * 
	 * Behaviors:
	 * 1) Hitting the ground, it always 'revives' in it's calmly waddling animation
	 *       after laying down dead for a timer
	 * 2) If the cow is picked up and thrown above 300 feet (the EDGE_OF_SPACE), it
	 *      gets a space helmet.
	 */
	#endregion

	private const int EDGE_OF_SPACE = 300;	// height at which the cow is in space
	public GameObject spaceHelmet;

	public AudioClip[] mooSounds;
	public AudioClip painSound;
	public AudioClip landSound;

	
	private CowMovement myMovement;

	protected override void HitGround (Collision col)
	{
		base.HitGround (col);
		// Every landing revives the cow, whether or not the impact was strong enough to count as a
		// smash.
		audio.PlayOneShot (landSound, 2);
		Revive ();
	}

	/// <summary>
	/// The cow is never destroyed; a smash only scores, with a 5000 bonus when it went above 300
	/// and stayed up more than 5 seconds.
	/// </summary>
	protected override void Smash ()
	{
		audio.PlayOneShot (painSound);	// CRUNCH hurts
		if (heightReached > EDGE_OF_SPACE && airTime > 5) {
			GameManager.Singleton.AddScore (5000, this.gameObject);
			GameManager.Singleton.m_hud.SpawnText ("COWSTRANAUT!", transform.position + (Vector3.up * 8), Color.cyan, 2);
		} else {
			GameManager.Singleton.AddScore (smashedScore, this.gameObject);
		}
	}

	protected void Revive ()
	{
		myMovement.enabled = true;

		// The cow is squashed to 0.1 height, then springs back to full scale over 3 seconds.
		transform.localScale = new Vector3 (1, .1f, 1);
		transform.rotation = Quaternion.AngleAxis (Random.value * 360, Vector3.up);

		// Clearing isPhysicsOn stops Update from calling Revive every frame while the rigidbody
		// stays asleep.
		isPhysicsOn = false; // disable physics
		iTween.ScaleTo (this.gameObject, iTween.Hash ("time", 3,
											"scale", Vector3.one,
											"easeType", iTween.EaseType.easeOutElastic,
											"oncomplete", "ReviveFinished"));
	}

	public void ReviveFinished ()
	{
	}

	public override void Start ()
	{
		base.Start ();

		//The Cow is a special version of the base object
		rigidbody.mass = m_mass;

		myMovement = GetComponent<CowMovement> ();

		//Periodically moo
		StartCoroutine (Moo (0, 60));
	}

	/// <summary>
	/// The first moo comes within 60 seconds, then one every 20 to 60 seconds, forever, by
	/// restarting this coroutine each time.
	/// </summary>
	IEnumerator Moo (float timeA, float timeB)
	{
		yield return new WaitForSeconds (Random.Range (timeA, timeB));
		audio.PlayOneShot (mooSounds [Random.Range (0, mooSounds.Length)]);
		StartCoroutine (Moo (20, 60));
	}

	public override void Update ()
	{
		audio.mute = AudioManager.isMuted;
		base.Update ();

		//Periodically check if the rigidbody is asleep
		//and revive once it is
		if (isPhysicsOn && rigidbody.IsSleeping ()) {
			Revive ();
		}

		//Show a cool space helmet if we've been that high
		if (heightReached > EDGE_OF_SPACE) {
			spaceHelmet.SetActive (true);
		}
	}

	/// <summary>
	/// The base physics setup is skipped on purpose. Disabling CowMovement makes the body
	/// non-kinematic and solid through its OnDisable.
	/// </summary>
	public override void EnablePhysics ()
	{
		myMovement.enabled = false;
		isPhysicsOn = true;

		audio.PlayOneShot (painSound, 2f);
	}

}
