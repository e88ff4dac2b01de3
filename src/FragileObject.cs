using UnityEngine;

/// <summary>
/// Fragile object is an object that doesn't actually get flung.
/// When it's grabbed by the twister, it spawns it's broken object prefab, and destroys itself
/// </summary>
public class FragileObject : MonoBehaviour, ITwisterVunerable
{
	public GameObject m_objectToSpawn;

	//ITwisterVunerable interface implementation
	public bool isBeingSucked {
		get;
		set;
	}

	public void Suck (Transform twister)
	{
	}

	/// <summary>
	/// Flung the fragile object - it instantly breaks
	/// </summary>
	public void Fling ()
	{
		BreakUp ();
		// 9999 is passed as the impact and the object counts as broken, since fragile props never
		// fly.
		StatsManager.ObjectLanded (this, 9999, true);
		GameManager.Singleton.AddScore (10, this.gameObject);
	}

	protected void BreakUp ()
	{
		if (m_objectToSpawn) {
			Instantiate (m_objectToSpawn, transform.position, transform.rotation);
		}
		// The broken prefab is spawned before the Destroy call, at the same position and rotation.
		Destroy (gameObject);
	}
}
