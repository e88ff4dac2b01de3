using UnityEngine;

/// <summary>
/// Split object is a base object children can inherit from that switches back and forth from an intact mesh to a split, broken apart mesh
/// You provide the initial mesh and the split mesh that will be swapped on the object when it's grabbed by the twister.
/// </summary>
public class SplitObject : BaseObject
{
	public Transform stationaryObj;		// Stationary part
	public Mesh splitMesh;

	void Split ()
	{
		// change mesh
		GetComponent<MeshFilter> ().mesh = splitMesh;
		// and unparent the stationary object which is ordinarily fixed to me.
		stationaryObj.parent = null;
	}

	public override void EnablePhysics ()
	{
		// stationaryObj must be set, or the split fails before physics is ever enabled.
		Split ();
		base.EnablePhysics ();
	}
}
