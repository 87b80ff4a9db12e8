// Stand-in for the Unity engine: rendering, physics, audio and GUI types. Nothing is drawn, simulated or
// played; they keep the values set on them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider { }

	public class Camera : Behaviour
	{
		public static Camera main { get { return FindObjectOfType(typeof(Camera)) as Camera; } }
		public static Camera current { get { return null; } }
		public float depth { get; set; }
		public float orthographicSize { get; set; } = 5f;

		/// <summary>An orthographic camera at its own place: screen centre maps to its position, height to 2 x orthographicSize.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - Screen.width / 2f) * unit, p.y + (position.y - Screen.height / 2f) * unit, p.z + position.z);
		}
	}

	public class Material : Object
	{
		internal Material() { }
		public Color color { get; set; } = Color.white;
	}

	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		public Material material
		{
			// A renderer always draws with a material: missing art, a blank one (made on first use, as Unity makes the
			// renderer's own instance).
			get { if (m_Materials.Length == 0) m_Materials = new Material[] { new Material() }; return m_Materials[0]; }
			set { m_Materials = new Material[] { value }; }
		}
		public Material[] materials { get { return m_Materials; } set { m_Materials = value; } }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
		public int[] triangles { get; set; } = new int[0];
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;
		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		readonly Color[] m_Pixels = new Color[0];
		internal Texture2D() { }
		public Texture2D(int width, int height)
		{
			this.width = width; this.height = height;
			m_Pixels = new Color[Math.Max(0, width * height)];
		}
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color; }
		public void Apply() { }
	}

	public sealed class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color) { }
	}

	public class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public sealed class GUILayoutOption { }

	public class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
	}

	public sealed class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}

	/// <summary>Nothing plays: a started clip reports at once that it is no longer playing.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public float time { get; set; }
		public bool isPlaying { get { return false; } }
		public void Play() { time = 0f; }
		public void PlayDelayed(float delay) { Play(); }
		public void Stop() { }
		public void Pause() { }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
