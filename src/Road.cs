/*
 * Turns a SplinePath into a road mesh through an added LineRendererII. Points sampled from the
 * spline are dropped onto terrain and passed as an open ribbon of constant width. The mesh is
 * built on demand from the context menu, which first removes any earlier renderer.
 */
using UnityEngine;
using System.Collections.Generic;

public class Road : MonoBehaviour {
	
	public Material mat;
    public float scale;
	
	public int divisions = 5;
	
	public SplinePath path;
	
	private LineRendererII lineRenderer;
	private List<Vector3> splinePoints;
	
	void Start () {
	}
	
	[ContextMenu ("Create Update Mesh")]
	public void CreateInEdit()
	{
		if (lineRenderer != null)
		{
			// Removes the old renderer's MeshRenderer and MeshFilter before removing the component
			// itself.
			lineRenderer.OnDestroy();
			DestroyImmediate(lineRenderer);
			lineRenderer = null;
		}
		
		// The path needs more than three points.
		if (path != null && path.Size > 3)
		{
			lineRenderer = gameObject.AddComponent<LineRendererII>();
            // Awake is called directly so the mesh and lists exist before the setters below use
            // them.
            lineRenderer.Awake();
			lineRenderer.SetMaterial(mat);
            lineRenderer.SetClosed(false);
            lineRenderer.SetUpType(LineRendererII.UpType.WorldUp);
		
			SetupMeshes();
		}
	}

    void Init()
    {
        lineRenderer = gameObject.AddComponent<LineRendererII>();
        lineRenderer.SetMaterial(mat);
        lineRenderer.SetClosed(false);
        lineRenderer.SetUpType(LineRendererII.UpType.WorldUp);
    }

    void SetupMeshes()
    {
		splinePoints = path.SplineVectorsFromPath(divisions);
	
       	RaycastHit hit;
		int count = 0;
		foreach (Vector3 v in splinePoints.ToArray())
		{
			// The ray starts 50 units above the point and reaches 100 units down against Terrain
			// only; on a miss the spline point is kept.
			if (Physics.Raycast(v+Vector3.up*50.0f, Vector3.down, out hit, 100.0f, 1 << LayerMask.NameToLayer("Terrain")))
            {
				splinePoints[count] = hit.point;
            }
			count++;
		}
		
		// With Space.Self, each point is passed through this transform's TransformPoint before it
		// is stored.
		lineRenderer.SetPositions(0, splinePoints.ToArray(), Space.Self);
		// Equal start and end give every point the width scale, and SetWidth refreshes the
		// vertices.
		lineRenderer.SetWidth(scale, scale);
    }
	
	void OnDrawGizmosSelected () 
	{
		Gizmos.color = Color.cyan;

		// Once more than one point has been sampled, draws those points; otherwise draws the raw
		// path.
		if (path)
			if (splinePoints != null && splinePoints.Count > 1)
			{
				for (int i = 1; i < splinePoints.Count; i++)
				{
					Gizmos.DrawCube(splinePoints[i], Vector3.one);
					Gizmos.DrawLine(splinePoints[i-1], splinePoints[i]);
				}
			}
			else
				path.DrawPathGizmo(transform, divisions);
	}
}
