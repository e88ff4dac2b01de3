/*
 * Static helpers for mesh and scene work: tangent generation from positions, normals and UVs, a
 * textured quad builder, colour gradients sampled into an array, a yaw rotation from a direction,
 * and a terrain raycast that snaps a point to the ground. MakeLinearGradient spaces sample
 * positions evenly and passes them to MakeGradient, which does the interpolation. LineRendererII
 * uses the gradient, ground and tangent helpers when it builds its ribbon.
 */
using UnityEngine;

public class GraphicsUtility : MonoBehaviour {

	/// <summary>
	/// Accumulates per-triangle UV-space tangent and bitangent directions onto each vertex, then
	/// orthogonalizes each tangent against its normal and stores handedness in w. The uv and
	/// normals arrays are indexed per vertex, so they must be as long as the vertex array.
	/// </summary>
	static public void CalculateMeshTangents( Mesh mesh )
	{
		//speed up math by copying the mesh arrays
		int[] triangles = mesh.triangles;
		Vector3[] vertices = mesh.vertices;
		Vector2[] uv = mesh.uv;
		Vector3[] normals = mesh.normals;
		
		//variable definitions
		int triangleCount = triangles.Length;
		int vertexCount = vertices.Length;
		
		Vector3[] tan1 = new Vector3[vertexCount];
		Vector3[] tan2 = new Vector3[vertexCount];
		
		Vector4[] tangents = new Vector4[vertexCount];
		
		for ( long a = 0; a < triangleCount; a += 3 )
		{
			long i1 = triangles[a + 0];
			long i2 = triangles[a + 1];
			long i3 = triangles[a + 2];
			
			Vector3 v1 = vertices[i1];
			Vector3 v2 = vertices[i2];
			Vector3 v3 = vertices[i3];
			
			Vector2 w1 = uv[i1];
			Vector2 w2 = uv[i2];
			Vector2 w3 = uv[i3];
			
			float x1 = v2.x - v1.x;
			float x2 = v3.x - v1.x;
			float y1 = v2.y - v1.y;
			float y2 = v3.y - v1.y;
			float z1 = v2.z - v1.z;
			float z2 = v3.z - v1.z;
			
			float s1 = w2.x - w1.x;
			float s2 = w3.x - w1.x;
			float t1 = w2.y - w1.y;
			float t2 = w3.y - w1.y;
			
			// This is the inverse of the UV determinant; a triangle whose UVs are collinear gives
			// a zero determinant, so float division makes r infinite and the directions
			// non-finite.
			float r = 1.0f / (s1 * t2 - s2 * t1);
			
			Vector3 sdir = new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
			
			Vector3 tdir = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);

			// A shared vertex sums the directions of every triangle that uses it, and the later
			// normalization turns the sum into an average direction.
			tan1[i1] += sdir;
			tan1[i2] += sdir;
			tan1[i3] += sdir;
			
			tan2[i1] += tdir;
			tan2[i2] += tdir;
			tan2[i3] += tdir;
		}
		
		for ( long a = 0; a < vertexCount; ++a )
		{
			Vector3 n = normals[a];
			Vector3 t = tan1[a];
			
			// Makes n unit length and makes t perpendicular to n and unit length.
			Vector3.OrthoNormalize(ref n, ref t);
			
			tangents[a].x = t.x;
			tangents[a].y = t.y;
			tangents[a].z = t.z;
			
			// w is -1 when cross(n, t) points against the accumulated UV bitangent, which marks
			// mirrored UVs.
			tangents[a].w = (Vector3.Dot(Vector3.Cross(n, t), tan2[a]) < 0.0f) ? -1.0f : 1.0f;
		}
		
		mesh.tangents = tangents;
	}

	/// <summary>
	/// Makes a flat square of side size in the XZ plane, centred on position, turned by rotation, facing up.
	/// </summary>
	static public GameObject MakeQuad( float size, Material mat, Vector3 position, Quaternion rotation )
	{
		GameObject quad = new GameObject("Quad");
		quad.transform.position = position;
		quad.transform.rotation = rotation;
		MeshRenderer renderer = quad.AddComponent<MeshRenderer>();
		
		Mesh m = new Mesh();
		quad.AddComponent<MeshFilter>().mesh = m;
		renderer.material = mat;

		float h_size = size*0.5f;
		Vector3[] vertex = {
			new Vector3(-h_size, 0, -h_size),
			new Vector3(h_size, 0, -h_size),
			new Vector3(-h_size, 0, h_size),
			new Vector3(h_size, 0,  h_size)
		};
	
		Vector2[] uvs = {
			new Vector2 (0, 0),
			new Vector2 (1, 0),
			new Vector2 (0, 1),
			new Vector2 (1, 1)
		};
		
		int[] tri = {
			0, 2, 1,
			2, 3, 1
		};
		
		m.vertices =  vertex;
		m.uv = uvs;
		m.triangles = tri;
		
		m.RecalculateBounds();

		return quad;
	}
	
	public static void MakeLinearGradient(Color[] in_colors, ref Color[] out_colors)
	{
		int image_length = out_colors.Length;
		float[] positions = new float[image_length];
		// This is the step between samples in stop units; 3 stops and 5 pixels give incr 2/4 = 0.5
		// and positions 0, 0.5, 1, 1.5, 2.
		float incr = ((float)in_colors.Length-1) / ((float)image_length-1);
		
		for (int i = 0; i < image_length; i++)
		{
			positions[i] = (incr*i);
		}
		
		MakeGradient(in_colors, ref out_colors, positions);
	}
	
	public static void MakeGradient(Color[] in_colors, ref Color[] out_colors, float[] positions)
	{
		int image_length = out_colors.Length;
		if (positions.Length != image_length)Debug.LogError("Gradient: Positions is not the length of out colors");
		// The loop stops one pixel short because floor+1 would pass the last stop at the final
		// position; that pixel is copied from the last stop below.
		for (int i = 0; i < image_length-1; i++)
		{
			int floor = Mathf.FloorToInt(positions[i]);
			// Position 1.5 gives floor 1 and weight 0.5, an even blend of stops 1 and 2.
			float weight = positions[i] - Mathf.Floor(positions[i]);
			out_colors[i].r = ((in_colors[floor+1].r - in_colors[floor].r) * weight) + in_colors[floor].r;
			out_colors[i].g = ((in_colors[floor+1].g - in_colors[floor].g) * weight) + in_colors[floor].g;
			out_colors[i].b = ((in_colors[floor+1].b - in_colors[floor].b) * weight) + in_colors[floor].b;
			out_colors[i].a = ((in_colors[floor+1].a - in_colors[floor].a) * weight) + in_colors[floor].a;
		}
	
		out_colors[image_length-1] = in_colors[in_colors.Length - 1];
	}
	
	public static Quaternion GetYRotFromVec(Vector3 v1)
	{
		// Atan2(x, z) measures the angle from +Z toward +X, which is yaw about Y; the direction
		// (1,0,0) gives 90 degrees.
		float atan2 = Mathf.Atan2(v1.x, v1.z); // Should be Y but we're using x, z so that we get Y being up
		return Quaternion.Euler(0, (atan2) * Mathf.Rad2Deg, 00);
	}
	
	public static Vector3 AlignToGround(Vector3 vec)
	{
		RaycastHit hit;
		
		// The ray starts 400 units above and reaches 800 units down, hitting only the Terrain
		// layer, so ground within 400 units above or below is found; a miss returns the point
		// unchanged.
		if (Physics.Raycast(vec+Vector3.up*400.0f, Vector3.down, out hit, 800.0f, 1 << LayerMask.NameToLayer("Terrain")))
		{
			vec = hit.point;
		}
		
		return vec;
	}
}
