using UnityEngine;
using System.Collections;

/// <summary>
/// Base object for any destructible object in the game.
/// </summary>
public class BaseObject : MonoBehaviour, ITwisterVunerable
{
	public float m_mass;
	public float m_drag;
	public float m_angularDrag = 0.05f;
	public GameObject m_rubblePrefab;
	public GameObject m_dustPoof;

	public float smashedForce = 25f;
	public int flungScore = 200;		// score when twister first flings me.
	public int smashedScore = 1000;		// score when I hit the ground

	// stats
	protected float heightReached;		// my highest point reached for stats
	protected int reboundTimes;			// number of bounces for stats
	protected bool inAir; 				// am I still bouncing around?
	protected float airTime;			// for stats, how long do I spend in the air
	protected bool isPhysicsOn = false;

	//ITwisterVunerable interface implementation
	public bool isBeingSucked {
		get;
		set;
	}

	public virtual void Start ()
	{
		iTween.Init (this.gameObject);

		//Set the layer
		if (m_mass > 3f) {
			// Objects heavier than 3 go on the CollisionHeavy layer; lighter ones keep their scene
			// layer.
			this.gameObject.layer = LayerMask.NameToLayer ("CollisionHeavy");
		}
	}

	protected virtual void OnCollisionEnter (Collision col)
	{
		// Impacts count only after Fling has set inAir, so objects resting in the scene never
		// smash each other.
		if (inAir) { 	// only count collisions when I've been flung into the air first
			// is it the ground
			if (col.impactForceSum.sqrMagnitude > 25.0f) {	// small enough that even the lightest object would always collide with something
				if (col.contacts[0].otherCollider.gameObject.layer == LayerMask.NameToLayer ("Terrain")) {
					HitGround (col);
				} else {
					// Hit something else
					ITwisterVunerable it = (ITwisterVunerable)col.gameObject.GetComponent (typeof(ITwisterVunerable));
					if (it != null) {
						if (it is BaseObject) {
							BaseObject hitObject = it as BaseObject;
							// Normally I would call the other object's Collide function, but 
							// since I know the other object is also a BaseObject, that's what the null check above is for.
							// So instead, do the check to see if either one of the two smashes.
						
							// check whether I smash
							BaseObject toSmash = (this.smashedForce < hitObject.smashedForce) ? this : hitObject;
							if (col.impactForceSum.sqrMagnitude > (toSmash.smashedForce * toSmash.smashedForce)) {
								toSmash.Smash ();
							}
						} else {
							// Some object we can't control
							it.Fling ();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// I hit the ground
	/// </summary>
	protected virtual void HitGround (Collision col)
	{
		// smashedForce is squared to match sqrMagnitude; the default of 25 needs an impact force
		// magnitude above 25.
		bool hitWithEnoughForceToBreak = col.impactForceSum.sqrMagnitude > (smashedForce * smashedForce);
		if (hitWithEnoughForceToBreak) {
			Smash ();
		}
		inAir = false;

		StatsManager.RecordAirTime (this, airTime);
		StatsManager.ObjectLanded (this, col.impactForceSum.sqrMagnitude, hitWithEnoughForceToBreak);
	}

	public virtual void Update ()
	{
	}

	/// <summary>
	/// Finds the height this object reaches
	/// </summary>
	IEnumerator CheckHeight ()
	{
		// This runs every frame while inAir; HitGround clears inAir, which ends the loop and
		// reports the peak height once.
		while (inAir) {
			if (heightReached < transform.position.y) {
				heightReached = transform.position.y;
			}
			airTime += Time.deltaTime;
			yield return null;
		}
		StatsManager.ObjectReachedHeight (this, heightReached);
	}

	protected virtual void Smash ()
	{
		// Destroy takes effect at the end of the frame, so transform and gameObject stay usable
		// for the raycast and score below.
		Destroy (this.gameObject);

		//Get the point I hit the ground (used for where to place dust clouds)
		//Cast from high above where I was smashed down
		RaycastHit hit;
		// The ray is cast from 100 units above straight down, limited to Terrain, so debris lands
		// on the ground under the object even when it smashed in mid-air.
		Physics.Raycast (transform.position + (Vector3.up * 100f),
		                                Vector3.down, out hit, 3000f, 1 << LayerMask.NameToLayer ("Terrain"));

		GameManager.Singleton.AddScore (this.smashedScore, this.gameObject);

		if (m_dustPoof) {
			Instantiate (m_dustPoof, hit.point, Quaternion.identity);
		}
		if (m_rubblePrefab) {
			//And the rubble debris
			GameObject rubble = (GameObject)Instantiate (m_rubblePrefab, hit.point, Quaternion.identity);
			//Offset it a little by a random rotation
			rubble.transform.rotation = Quaternion.Euler (new Vector3 (0, Random.Range (0f, 360f), 0));
		}
	}

	public virtual void Fling ()
	{
		if (!isPhysicsOn) {
			EnablePhysics ();
		}

		// Scoring and stats fire only once per flight; a later Fling while still in the air adds
		// nothing until the object lands.
		if (!inAir && isPhysicsOn) {
			GameManager.Singleton.AddScore (this.flungScore, this.gameObject);
			StatsManager.ObjectFlung (this);
			inAir = true;
			airTime = 0;
			heightReached = 0;
			StartCoroutine (CheckHeight ());
			StatsManager.ObjectRebound (this, reboundTimes++);
		}
	}

	public void Suck (Transform twister)
	{
		// The 5 point award happens only on the first suck, since physics then stays on.
		if (!isPhysicsOn) {
			EnablePhysics ();
			GameManager.Singleton.AddScore (5, this.gameObject);
		}
	}

	/// <summary>
	/// Enables gravity on the object
	/// </summary>
	public virtual void EnablePhysics ()
	{
		//Add a rigidbody if it doesn't have one
		if (!rigidbody) {
			gameObject.AddComponent<Rigidbody> ();
		}

		//Apply the necessary values
		rigidbody.mass = this.m_mass;
		rigidbody.drag = this.m_drag;
		rigidbody.angularDrag = this.m_angularDrag;
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
		// The trigger is turned off so the object collides solidly and OnCollisionEnter fires.
		collider.isTrigger = false;
		isPhysicsOn = true;
	}
}
