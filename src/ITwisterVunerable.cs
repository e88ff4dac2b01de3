using UnityEngine;

/// <summary>
/// A prop the twister can pull in (Suck) and throw (Fling); OuterForce and InnerForce find it
/// through GetComponent, and StatsManager keeps its figures per implementing class.
/// </summary>
public interface ITwisterVunerable
{
	bool isBeingSucked { get; set; }

	void Suck (Transform twister);

	void Fling ();
}
