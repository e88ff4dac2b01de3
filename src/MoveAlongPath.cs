/*
 * Moves this object along m_path in an endless linear iTween loop at m_speed, facing along the
 * path. Entering any trigger pauses it with a short pitch punch, and it resumes once every
 * overlapped trigger has been left.
 */
using UnityEngine;

public class MoveAlongPath : MonoBehaviour {

	public SplinePath m_path;
	public float m_speed;
	public Collider trigCollider;
	/// <summary>
	/// Counts the triggers currently overlapped, so overlapping zones resume movement only after
	/// the last exit.
	/// </summary>
	int m_inside;

	// Use this for initialization
	void Start () 
	{
		iTween.Init(gameObject);
		
		iTween.MoveTo(gameObject, 
			iTween.Hash(
			"easetype", iTween.EaseType.linear, 
			"looptype", iTween.LoopType.loop,

			"orienttopath", true,
			"lookahead", 0.00001f,
			"movetopath", false,
			
			"path", m_path.ToArray(),
			"speed", m_speed));
		
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		
		if (m_path)
			m_path.DrawPathGizmo(GameObject.FindGameObjectWithTag("GameController").transform, 5);
	}

	void OnDestroy()
	{
		Destroy (trigCollider);	
	}
	
	void OnTriggerEnter(Collider other)
	{
		m_inside++;
		iTween.Pause(gameObject);
		iTween.PunchRotation(gameObject, new Vector3(5.0f, 0, 0), 0.6f);
	}
	
	void OnTriggerExit(Collider other)
	{
		if (--m_inside == 0)
			iTween.Resume(gameObject);
	}
}
