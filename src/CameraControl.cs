/*
 * Tilts the main camera toward the mouse while the pointer sits in a border band of the viewport,
 * and zooms by field of view through Scroll. The rotation target is the start rotation offset by
 * horzRot and vertRot, which keep their last values once the pointer leaves the band. Update
 * stores the viewport mouse position, and Scroll reads it to pan toward the pointer.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour 
{
	float m_scroll = 0.0f;
	public float m_rotThreshold = 0.2f;
	public float m_rotAmount = 2.0f;
	
	Transform m_cameraTrans;
	
	
	Vector3 m_startRot;
	Vector3 m_startPos;
	
	
	// Use this for initialization
	void Start () 
	{
		m_cameraTrans = Camera.main.transform;
		m_startRot = m_cameraTrans.eulerAngles;
		m_startPos = m_cameraTrans.position;
	}

	float horzRot;
	float vertRot;
	Vector3 viewportMousePos;
	
	// Update is called once per frame
	void Update () 
	{
		viewportMousePos = Camera.main.ScreenToViewportPoint(Input.mousePosition);

		if (Camera.main.rect.Contains(viewportMousePos))
		{
			if (viewportMousePos.x < m_rotThreshold)
			{
				// The ratio is 1 at the left edge and falls to 0 at the band's inner edge; with
				// threshold 0.2, x 0.05 gives 0.75.
				horzRot = 1.0f - (viewportMousePos.x/m_rotThreshold);
			}
			else if (viewportMousePos.x > 1.0f-m_rotThreshold && viewportMousePos.x < 1.0f)
			{
					// Mirrors the left band from 0 to -1; with threshold 0.2, x 0.95 gives
					// -(0.15/0.2) = -0.75.
					horzRot = -((viewportMousePos.x-(1.0f-m_rotThreshold))/m_rotThreshold);
			}
			
			if (viewportMousePos.y < m_rotThreshold && viewportMousePos.y > 0.0f)
			{
				vertRot = 1.0f - (viewportMousePos.y/m_rotThreshold);
			}
			else if (viewportMousePos.y > 1.0f-m_rotThreshold && viewportMousePos.y < 1.0f)
			{
				vertRot = -((viewportMousePos.y-(1.0f-m_rotThreshold))/m_rotThreshold);
			}
		}
		
		// The vertical ratio pitches about X and the horizontal ratio turns about Y, each scaled
		// to m_rotAmount degrees off the start angles.
		Vector3 endRot = m_startRot + new Vector3(vertRot*m_rotAmount, -horzRot*m_rotAmount, 0.0f);

		// A Slerp factor of deltaTime covers a fraction of the remaining angle each frame, so the
		// turn slows as it nears the target.
		Camera.main.transform.rotation = Quaternion.Slerp(m_cameraTrans.rotation, Quaternion.Euler(endRot), Time.deltaTime);
	}
	
	public void Scroll(float delta)
	{
		m_scroll = delta;
		
		// Each scroll unit narrows the field of view by 5 degrees, kept between 20 and 50.
		Camera.main.fov = Mathf.Clamp(Camera.main.fov - m_scroll * 5.0f, 20.0f, 50.0f);

		if (Camera.main.fov > 20.0f)
		{
			if (m_scroll >= 0.0f)
			{
				// Zooming in pans along local X and Y by the pointer's offset from the viewport
				// centre; at 20 degrees no pan happens.
				m_cameraTrans.Translate(new Vector3(viewportMousePos.x - 0.5f, viewportMousePos.y-0.5f, 0.0f) * m_scroll * 30.0f);
			}
			else
			{
				m_cameraTrans.position = Vector3.Lerp(m_cameraTrans.position, m_startPos, Time.deltaTime*10.0f);
			}
		}
		
	}
}
