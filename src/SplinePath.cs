/*
 * Holds a list of control points and hands the curve maths to iTween: length, sampling into
 * polylines for gizmos, and placing an object at a fraction along the path. PathEdit appends
 * clicked world points and fires its callback once more than three points exist. That is the same
 * point count DrawPathGizmo needs before it draws the curve.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SplinePath : ScriptableObject
{
	public List<Vector3> m_points;

    public SplinePath()
	{
		m_points = new List<Vector3>();
	}
	
	public SplinePath(Vector3[] points)
	{
		m_points = new List<Vector3>(points);
	}
	
	public SplinePath(List<Vector3> points)
	{
		m_points = new List<Vector3>(points);
	}
	
	public Vector3 this[int i]
	{
		get { return m_points[i]; 	}
		set { m_points[i] = value; }
	}
	
	public Vector3[] ToArray()
	{
		return m_points.ToArray ();
	}
	
	public float PathLength
	{
		get {	return iTween.PathLength(m_points.ToArray ());	}
	}
	
	public void AddPoint(Vector3 newPoint)
	{
		m_points.Add (newPoint);
	}
	
	public int Size 
	{
		get { return m_points.Count; }
	}
	
	public void DrawPathGizmo(Transform trans, int divisions = 10)
	{
		Gizmos.color = Color.cyan;
		for (int i = 0; i < m_points.Count; ++i)
			Gizmos.DrawWireSphere(trans.TransformPoint(m_points[i]), 2f);
		
		if (m_points.Count <= 3)
			return;
		
		Gizmos.color = Color.blue;
		
		List<Vector3> vectors = SplineVectorsFromPath(divisions);
		// Each sample is converted to world space one step ahead of the line that uses it, so
		// every sample is transformed exactly once.
		vectors[vectors.Count-1] = trans.TransformPoint(vectors[vectors.Count-1]);
		for (int i = vectors.Count-1; i > 0; --i)
		{
			vectors[i-1] = trans.TransformPoint(vectors[i-1]);
			Gizmos.DrawLine (vectors[i],vectors[i-1]);
		}
	}
	
	public List<Vector3> SplineVectorsFromPath(int divisions = 10)
	{		
		List<Vector3> outVectors = new List<Vector3>();
		// The sample count scales with the point count: 5 points at 10 divisions give 51 samples,
		// both ends included.
		int divs = m_points.Count * divisions;
		for (int i = 0; i <= divs; ++i)
			outVectors.Add(iTween.PointOnPath(m_points.ToArray(), (float)i/(float)divs));
		
		return outVectors;
	}
	
	public void PutOnPath(GameObject go, float perc )
	{
		Vector3[] vecs = m_points.ToArray();
		Vector3 pos = iTween.PointOnPath(vecs, perc );
		Vector3 nextPos = iTween.PointOnPath(vecs, perc + 0.01f );
		go.transform.position = pos;
		// The object's right axis is aimed along a tangent estimated from a point 1% further along
		// the path.
		go.transform.right = Vector3.Normalize(nextPos - pos);
	}
	
	public void PathEdit( PathEditCallBack callback )
	{
		// Clicks outside the game window are ignored.
		if(Input.mousePosition.x < 0 || Input.mousePosition.x > Screen.width ||
		   Input.mousePosition.y < 0 || Input.mousePosition.y > Screen.height)
		{
			return;
		}
		
		RaycastHit hit;
		if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
		{
			Vector3 mousePos = hit.point + Vector3.up * 0.5f;
			if (Input.GetMouseButtonDown(0))
			{
				m_points.Add(mousePos);
				
				if (m_points.Count > 3 && callback != null)
				{
					callback();
				}
			}
		}
	}
	
	public delegate void PathEditCallBack();
}
