/*
 * Builds a ribbon mesh along a list of points, with two vertices per point offset sideways by half
 * that point's width and snapped to terrain. Positions, colours, widths and UV pairs are kept in
 * parallel lists indexed by point. Public setters edit these lists and then either rebuild the
 * whole mesh through UpdateMesh when the point count grows, or refresh only the vertices or
 * colours in place. UpdateMesh writes vertices, colours, UVs, normals and triangles in that order
 * and does nothing below two points. The sideways direction comes from crossing segment directions
 * with an up vector chosen by m_upType.
 */
using UnityEngine;
using System.Collections.Generic;


public class LineRendererII : MonoBehaviour {
	public Material m_sharedMaterial;
	[SerializeField]
	private bool m_isClosed = true;
    
	/// <summary>
	/// Counts the points added through AddPoint or found in Awake; the mesh arrays are sized from
	/// this value, not from the list lengths.
	/// </summary>
	private int m_pointCount;
	public List<Vector3> m_positions;
	public List<Color> m_colors;
	public List<float> m_widths;
	/// <summary>
	/// Each entry holds the UVs for the two vertices of one point.
	/// </summary>
	public List<Vector2[]> m_uvs;
	public UpType m_upType;
	private Mesh m_mesh;
	/// <summary>
	/// Selects the up vector that UpdateVerts crosses with each segment direction.
	/// </summary>
	public enum UpType
	{
		WorldUp, WorldForward, FaceCamera
	}
    
	public void Awake() 
	{
		CreateMesh();
		
		// Serialized points are built straight away, so their colour and width lists must be at
		// least as long, since UpdateMesh reads every list by point index.
		if (m_positions != null && m_positions.Count > 0)
		{
			m_pointCount = m_positions.Count;
			// This list has capacity only and no entries; SetUvs inside UpdateMesh fills it.
			m_uvs = new List<Vector2[]>(m_pointCount);
			UpdateMesh();
		}
		else
		{
			m_positions = new List<Vector3>();
			m_colors = new List<Color>();
			m_widths = new List<float>();
			m_uvs = new List<Vector2[]>();
		}
	}

	public void Update () 
	{
	}
    
	private void AddPoint(Vector3 position)
	{
		Vector2[] uvs = new Vector2[2];
		uvs[0] = new Vector2(0.0f, 1.0f);
		uvs[1] = new Vector2(1.0f, 0.0f);
		
		// A new point copies the last point's colour and width, or gets white and width 1 if it is
		// the first.
		if (m_pointCount > 0)
		{
			AddPoint(position, m_colors[m_pointCount-1], m_widths[m_pointCount-1], uvs);
		}
		else
		{
			AddPoint(position, Color.white, 1.0f, uvs);
		}
	}
    
	private void AddPoint(Vector3 position, Color color, float width, Vector2[] uv)
	{
		m_positions.Add(position);
		m_colors.Add(color);
		m_widths.Add(width);
		m_uvs.Add(uv);
			
		m_pointCount++;
	}
	
	private void RemovePoint(int index)
	{
		m_positions.RemoveAt(index);
		m_colors.RemoveAt(index);
		m_widths.RemoveAt(index);
		m_uvs.RemoveAt(index);

		UpdateMesh();
	}
	
	private void SetPoint(int index, Vector3 position, Space space = Space.World)
	{
		// THIS IS FOR LOCAL SPACE ONLY
		if (space == Space.Self)
		{
			position = transform.TransformPoint(position);
		}
		
		// An index at or past the count appends, so with 3 points an index of 10 still becomes
		// point 3.
		if (index >= m_pointCount)
		{
			AddPoint(position);
		}
		else
		{
			m_positions[index] = position;
		}
	}
	
	private void SetPoint(int index, Vector3 position, Color color, float width, Vector2[] uv,  Space space = Space.World)
	{
		// THIS IS FOR LOCAL SPACE ONLY
		if (space == Space.Self)
		{
			position = transform.TransformPoint(position);
		}
		
		if (index >= m_pointCount)
		{
			AddPoint(position, color, width, uv);
		}
		else
		{
			m_positions[index] = position;
			m_colors[index] = color;
			m_widths[index] = width;
			m_uvs[index] = uv;
		}
	}
	
	private void SetPoints(int startIndex, Vector3[] positions, Space space = Space.World)
	{		
		int index = startIndex;
		
		foreach(Vector3 point in positions)
		{
			SetPoint(index, point, space);
			index++;	
		}
	}
    
	public void SetPosition(int index, Vector3 pos, Space space = Space.World)
	{
		// This is read before the write because appending changes m_pointCount; growth needs new
		// arrays and triangles, while an in-place edit only needs new vertex positions.
		bool doUpdate = index >= m_pointCount;
		
		if (space == Space.Self)
		{
			// Converts to world space once here and passes World on, so SetPoint does not
			// transform the point again.
			SetPoint(index, transform.TransformPoint(pos), Space.World);
		}
		else
		{
			SetPoint(index, pos, Space.World);
		}
		
		if (doUpdate)
		{
			UpdateMesh();
		}
		else
		{
			UpdateVerts(m_mesh);
		}
	} 

	public void SetPositions(int startIndex, Vector3[] positions, Space space = Space.World)
	{
		// if it's beyond the pointCount then we need to reform the mesh
		bool doUpdate = startIndex + positions.Length > m_pointCount;

		SetPoints(startIndex, positions, space);
		
		if (doUpdate)
		{
			UpdateMesh();
		}
		else
		{
			UpdateVerts(m_mesh);
		}
	}
	
	public void SetColor(int index, Color color)
	{
		m_colors[index] = color;
		UpdateColors(m_mesh);
	}

	public void SetColors(int startIndex, Color[] newColors)
	{
		if (startIndex + newColors.Length <= m_pointCount)
		{
			// Removes and then inserts the same count, so the list length stays the same.
			m_colors.RemoveRange(startIndex, newColors.Length);
			m_colors.InsertRange(startIndex, newColors);
			UpdateColors(m_mesh);
		}
		else
		{
			Debug.LogError("Colors are out of range", this);
			return;
		}
	}
	
	public void SetColors(Color start, Color end)
	{
		for (int i = 0; i < m_colors.Count; i++)
		{
			// With 4 colours the factors are 0, 0.25, 0.5 and 0.75, since i/Count stays below 1.
			m_colors[i] = Color.Lerp(start, end, ((float)i/(float)m_colors.Count));
		}
		
		UpdateColors(m_mesh);
	}
	
	public void SetColors(params Color[] cols)
	{
		// Spreads the given stops evenly over the current points and replaces the whole colour
		// list.
		Color[] linearCols = new Color[m_pointCount];
		
		GraphicsUtility.MakeLinearGradient(cols, ref linearCols);
		m_colors = new List<Color>(linearCols);

		UpdateColors(m_mesh);
	}
	
	public void SetWidth(float start, float end)
	{
		for (int i = 0; i < m_widths.Count; i++)
		{
			m_widths[i] = Mathf.Lerp(start, end, ((float)i/(float)m_widths.Count));
		}
		
		UpdateVerts(m_mesh);
	}
	
	public void SetMaterial(Material material)
	{
		m_sharedMaterial = material;
		renderer.material = material;
	}
	
	public void SetUpType(UpType upType)
	{
		m_upType = upType;
	}
	
	public void SetClosed(bool doClose)
	{
		if (doClose != m_isClosed)
		{
			m_isClosed = doClose;
			// Only the triangles change: the two closing triangles are added or dropped.
			OrderTriangles(m_mesh);
		}
	}
	
	private void SetUvs()
	{
		for (int i = 0; i < m_pointCount; i++)
		{
			// U runs from 0 toward 1 along the line, and V is 0 on one side and 1 on the other.
			// Inserting at i places the new pairs ahead of any older entries, which UpdateUVs
			// ignores because it reads only the first m_pointCount entries.
			float f = (float)i / (float)m_pointCount;
			m_uvs.Insert(i, new Vector2[2]{new Vector2(f, 0), new Vector2(f, 1)});
		}
		
		UpdateUVs(m_mesh);
	}
	
	public bool IsClosed()
	{
		return m_isClosed;
	}
	
	public Material GetMaterial()
	{
		return renderer.material;
	}

	public void CreateMesh() 
	{
		// Reuses an existing MeshFilter and MeshRenderer and adds each one only when it is
		// missing; every call assigns a fresh mesh.
		MeshFilter mf = gameObject.GetComponent<MeshFilter>();
		
		if (!mf)
		{
			mf = gameObject.AddComponent<MeshFilter>();
		}
		
		m_mesh = new Mesh();
		mf.mesh = m_mesh;
		
		MeshRenderer mr = gameObject.GetComponent<MeshRenderer>();
		
		if (!mr)
		{
			mr = gameObject.AddComponent<MeshRenderer>();
		}
		
		mr.material = m_sharedMaterial;
    }
	
	private Vector3 CalcVec(Vector3 a, Vector3 b)
	{
		return Vector3.Normalize(a - b);
	}
	
	private void UpdateVerts(Mesh mesh)
	{
		// Both ends need a neighbouring point to get a segment direction.
		if (mesh == null || m_pointCount < 2)
		{
			Debug.LogWarning(string.Format("No mesh or short mesh : {0} : {1}", m_positions.Count, gameObject.name));
			return;
		}
		
		Vector3 up;
		
		switch(m_upType)
		{
		case UpType.WorldUp:
			up = Vector3.up;
			break;
		case UpType.WorldForward:
			up = Vector3.forward;
			break;
		case UpType.FaceCamera:
			// The direction from the camera to this object puts the side offset across the view.
			up = Vector3.Normalize(transform.position - Camera.main.transform.position);
			break;
		default:
			up = Vector3.up;
			break;
		}
		
		Vector3[] verts = new Vector3[m_pointCount * 2];

		Vector3 p1;
		Vector3 p2;
		Vector3 dir;
		Vector3 miter;
		
		int index = 0;
		
		// p1 and p2 point toward the previous and next points, and the side direction is cross(p1,
		// up) - cross(p2, up). For a straight line along +X with up +Y, this gives (0,0,-1) -
		// (0,0,1), which normalizes to -Z. The open-end branches give the same -Z for that line.
		for (int i = 0; i < m_pointCount; i++)
		{
			dir = Vector3.zero;
			
			if (i == 0)
			{
				if (m_isClosed)
				{
					p1 = CalcVec(m_positions[m_pointCount-1], m_positions[i]);
					p2 = CalcVec(m_positions[i+1], m_positions[i]);
					// Closed ends take the side of travel, as the middle points do.
					miter = Vector3.Cross(p1, up) - Vector3.Cross(p2, up);
				}
				else
				{
					p2 = CalcVec(m_positions[i+1], m_positions[i]);
					p1 = Vector3.Cross(-p2, up);
					miter = -Vector3.Cross(p2, up);
				}
				
				p1 = miter;

			}
			else if (i == m_positions.Count - 1)
			{
				if (m_isClosed)
				{
					p1 = CalcVec(m_positions[i-1], m_positions[i]);
					p2 = CalcVec(m_positions[0], m_positions[i]);
					miter = Vector3.Cross(p1, up) - Vector3.Cross(p2, up);
				}
				else
				{
					p1 = CalcVec(m_positions[i-1], m_positions[i]);
					p2 = Vector3.Cross(p1, up);
					miter = Vector3.Cross(p1, up);
				}
			}
			else
			{
				p1 = CalcVec(m_positions[i-1], m_positions[i]);
				p2 = CalcVec(m_positions[i+1], m_positions[i]);
				
				miter = p2 + p1;
				dir = Vector3.Cross(p1, up);
				
				miter = dir;
				
				dir = Vector3.Cross(p2, up);
				miter += -dir;
			}
			
			Vector3 point = m_positions[i];
			
			// Normalizing drops the miter's length, so each side vertex sits exactly half the
			// width from the point; vertex 2i is on the +right side and vertex 2i+1 on the -right
			// side.
			Vector3 right = miter.normalized * (m_widths[i]  * 0.5f);
			
			// Each side vertex is moved onto the Terrain layer when the ray hits, so the ribbon
			// follows the ground.
			verts[index]     = GraphicsUtility.AlignToGround(right+point);
			verts[index+1] = GraphicsUtility.AlignToGround(-right+point);
			
			index+=2;
		}
		
		mesh.vertices = verts;
		mesh.RecalculateBounds();
	}
	
	private void OrderTriangles(Mesh m)
	{
		// With fewer than two points there is no quad to build, and the existing triangle list is
		// left in place.
		if (m == null || m.vertexCount < 4)
		return;
		
		List<int> triangles = new List<int>();
		
		// Each gap between consecutive vertex pairs gets two triangles; 3 points (6 vertices) give
		// 0,1,2 / 2,1,3 / 2,3,4 / 4,3,5.
		int count = m.vertexCount / 2;
		
		for (int i = 0; i < count - 1; i++)
		{
			for (int j = 0; j < 2; j++)
			{
				// do a vert * 2 and a vert * 2 + 1, and close the shape
				if (j == 0)
				{
					triangles.Add((i*2));
					triangles.Add((i*2)+1);
					triangles.Add((i*2)+2);
				}
				else
				{
					triangles.Add((i*2) + 2);
					triangles.Add((i*2)+1);
					triangles.Add((i*2) + 3);
				}
			}
		}
		
		if (m_isClosed)
		{
			int v = m.vertexCount - 1;
			// Joins the last pair (v-1, v) back to the first pair (0, 1); with 6 vertices this
			// adds 4,1,0 and 5,1,4.
			triangles.AddRange(new int[6]{v - 1, 1, 0, v, 1, v - 1});
		}
		
		m.triangles = triangles.ToArray();
	}
	
	private void UpdateUVs(Mesh m)
	{
		Vector2[] uvs = new Vector2[m_pointCount * 2];

		for (int i = 0; i < m_pointCount; i++)
		{
			uvs[i * 2]     = m_uvs[i][0];
			uvs[i * 2 + 1] = m_uvs[i][1];
		}
		
		m.uv = uvs;
	}
	
	private void UpdateColors(Mesh m)
	{
		Color[] cols = new Color[m_pointCount * 2];

		for (int i = 0; i < m_pointCount; i++)
		{
			cols[i * 2]     = m_colors[i];
			cols[i * 2 + 1] = m_colors[i];			
		}
		
		// Both vertices of a point share its colour, so colour varies only along the line.
		m.colors = cols;
	}

	public void OnDestroy()
	{
		// Removes the MeshRenderer and MeshFilter on this object, including any that were already
		// there before CreateMesh.
		Destroy(GetComponent<MeshRenderer>());
		Destroy(GetComponent<MeshFilter>());
	}
	
	/// <summary>
	/// Writes up normals, has Unity recompute normals from the mesh's current triangles, and then
	/// derives tangents. In UpdateMesh this runs before OrderTriangles, so it sees the triangles
	/// from the previous build.
	/// </summary>
	private void UpdateNormals(Mesh m)
    {
		Vector3[] normals = new Vector3[m_pointCount * 2];

		for (int i = 0; i < m_pointCount; i++)
		{
			normals[i * 2] = Vector3.up;
			normals[i * 2 + 1] = Vector3.up;
		}
		
		m.normals = normals;
       
        m.RecalculateNormals();
		
		GraphicsUtility.CalculateMeshTangents(m_mesh);
    }
    
	private void UpdateMesh()
    {
	   // With fewer than two points the mesh is left untouched.
	   if (m_pointCount < 2)
	   {
			return;
	   }
	   
	   if (m_mesh == null)
	   {
			CreateMesh();
	   }
	   
	   UpdateVerts(m_mesh);
	   UpdateColors(m_mesh);
	   // SetUvs also pushes the UVs into the mesh, so no separate UpdateUVs call is needed.
	   SetUvs();
	   UpdateNormals(m_mesh);
	   // Triangles come last so their indices refer to the vertex array just written.
	   OrderTriangles(m_mesh);
    }
}
