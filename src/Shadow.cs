/*
 * Projects a detached shadow straight down from its original parent onto the terrain layer and
 * fades it with distance. It destroys itself once that parent is gone.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {
	private const float Y_THRESHOLD = 1000f;
	public float m_maxDist = 8f;
	public bool orientShadow;
	
	private Transform m_shadowParent;
	private int m_layerMask;
	private float m_sqrMaxDist;
	
	private void Start () {
		m_shadowParent = transform.parent;
		// Unparented so it doesn't inherit the parent's motion; the parent is still tracked.
		transform.parent = null;
		m_layerMask = 1 << LayerMask.NameToLayer("Terrain");
		m_sqrMaxDist = m_maxDist * m_maxDist;
	}
	
	private void Update () {
		if (m_shadowParent == null) {
			Destroy(gameObject);
			return;
		}
		
		if(m_shadowParent.position.y > Y_THRESHOLD)
			return;
		
		RaycastHit hit;
		if (Physics.Raycast(m_shadowParent.collider.bounds.center, Vector3.down, out hit, Y_THRESHOLD, m_layerMask)) {
			transform.position = hit.point;
			if (orientShadow)
				transform.rotation = Quaternion.AngleAxis(m_shadowParent.rotation.eulerAngles.y, Vector3.up);
			float sqrDist = Vector3.SqrMagnitude(m_shadowParent.collider.bounds.center - hit.point);
			// Alpha fades with squared distance: at half m_maxDist the ratio is 0.25, which leaves
			// alpha at 0.75.
			if (sqrDist < m_sqrMaxDist)
				renderer.material.color = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0f), sqrDist / m_sqrMaxDist);
		}
	}
}
