// Stand-in for Unity's renderer, audio and GUI, which are not rebuilt: materials, meshes, lights,
// particles and animations keep what they are given (Mesh.RecalculateNormals and RecalculateBounds
// compute); a sound that would be heard prints a line; Gizmos print what they would draw and
// GUILayout records it. GUILayout.Click is the host's side.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object
	{
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public string[] shaderKeywords = new string[0];
		public int renderQueue = 2000;
		public Vector2 mainTextureOffset;

		public Material() { }
		public Material(Shader shader) { this.shader = shader; }

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			if (propertyName == "_MainTex")
				mainTextureOffset = offset;
		}
	}

	public class Mesh : Object
	{
		int[] m_triangles = new int[0];
		public Vector3[] vertices = new Vector3[0], normals;
		public Vector2[] uv;
		public Vector4[] tangents;
		public Color[] colors;
		public Bounds bounds;

		public int vertexCount { get { return vertices.Length; } }

		/// <summary>Refused, as in Unity, when an index is past the vertices.</summary>
		public int[] triangles
		{
			get { return m_triangles; }
			set
			{
				if (value.Any(i => i < 0 || i >= vertices.Length))
					Debug.LogError("Mesh.triangles: some indices are referencing out of bounds vertices.");
				else
					m_triangles = value;
			}
		}

		public void RecalculateBounds() { bounds = Bounds.Around(vertices); }

		/// <summary>Each vertex gets the sum of its triangles' area-weighted normals, made unit length.</summary>
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[vertices.Length];
			for (int t = 0; t + 2 < m_triangles.Length; t += 3) {
				int a = m_triangles[t], b = m_triangles[t + 1], c = m_triangles[t + 2];
				Vector3 face = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
				n[a] += face;
				n[b] += face;
				n[c] += face;
			}
			normals = n.Select(v => v.normalized).ToArray();
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		Material m_material;
		public bool enabled = true;

		public Material material
		{
			get { return m_material ?? (m_material = new Material()); }
			set { m_material = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
		public Color color = Color.white;
	}

	public static class RenderSettings
	{
		public static Color fogColor, ambientLight;
		public static float fogEndDistance = 300;
		public static Material skybox;
	}

	public static class QualitySettings
	{
		static int s_level;
		public static int GetQualityLevel() { return s_level; }
		public static void SetQualityLevel(int index) { s_level = index; }
	}

	public class ParticleSystem : Component
	{
		public float emissionRate = 10;
		public bool isPlaying;
		public void Play(bool withChildren) { isPlaying = true; }
	}

	public class Animation : Behaviour
	{
		string m_playing;
		public void CrossFade(string animation, float fadeLength) { m_playing = animation; }
		public bool IsPlaying(string name) { return m_playing == name; }
	}

	public class AudioClip : Object
	{
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	/// <summary>
	/// Prints each sound that would be heard: with the listener up, the source not muted, the volume
	/// above 0. One with a clip plays when its object wakes (Engine.Wake), as playOnAwake does.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute, isPlaying;
		public float volume = 1;

		public void Play()
		{
			isPlaying = true;
			Heard(clip, 1);
		}

		public void Stop() { isPlaying = false; }

		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { Heard(clip, volumeScale); }

		void Heard(AudioClip sound, float scale)
		{
			float loudness = AudioListener.volume * volume * scale;
			if (sound != null && !mute && loudness > 0)
				Console.WriteLine("sound: " + sound.name + " " + loudness.ToString("0.##"));
		}
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { Console.WriteLine("gizmo: line " + from + " " + to); }
		public static void DrawWireSphere(Vector3 center, float radius) { Console.WriteLine("gizmo: sphere " + center + " " + radius); }
		public static void DrawCube(Vector3 center, Vector3 size) { Console.WriteLine("gizmo: cube " + center + " " + size); }
	}

	public static class GUILayout
	{
		/// <summary>Host side: what OnGUI drew this frame.</summary>
		public static readonly List<string> drawn = new List<string>();
		internal static string clicked;

		public static void Label(string text) { drawn.Add(text); }

		public static bool Button(string text)
		{
			drawn.Add("[" + text + "]");
			return text == clicked;
		}

		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }

		/// <summary>Host side: the button of this text is clicked in the next frame's OnGUI.</summary>
		public static void Click(string text) { clicked = text; }
	}
}
