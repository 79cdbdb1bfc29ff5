// Engine stand-in: materials, renderers, meshes, text, sprites, animation, particles, audio and gizmos (nothing is drawn or heard).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material () { name = "Material"; }
		public Material (Material source) { name = source.name; colors = new Dictionary<string, Color>(source.colors); }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor (string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
		public void SetColor (string propertyName, Color color) { colors[propertyName] = color; }
	}

	public class Renderer : Component
	{
		[SerializeField] Material shared;
		bool own;

		// The first use gives the renderer its own copy, as the engine does.
		public Material material {
			get {
				if (!own)
					shared = shared == null ? new Material() : new Material(shared);
				own = true;
				return shared;
			}
			set { shared = value; own = false; }
		}

		public Material sharedMaterial { get { return shared; } set { shared = value; own = false; } }

		// The box of the transform's scale; a text's width grows with its length.
		public Bounds bounds {
			// Unity takes a renderer's bounds from its mesh or sprite. This stub ignores both and
			// uses only the scale, or the text length for a TextMesh.
			get {
				Vector3 s = transform.lossyScale;
				s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
				TextMesh text = GetComponent<TextMesh>();
				if (text != null)
					s = new Vector3(0.1f * (text.text ?? "").Length * s.x, 0.1f * s.y, 0);
				return new Bounds(transform.position, s);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		[field: SerializeField] public Sprite sprite { get; set; }
	}

	public class Sprite : Object { }

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		int[] tris = new int[0];

		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); } }
		public Bounds bounds { get; set; }

		internal Mesh Copy () { return new Mesh { name = name, verts = verts, tris = tris, bounds = bounds }; }

		public void Clear ()
		{
			verts = new Vector3[0];
			tris = new int[0];
		}

		public void RecalculateBounds ()
		{
			Vector3 min = new Vector3(verts.Min(v => v.x), verts.Min(v => v.y), verts.Min(v => v.z));
			Vector3 max = new Vector3(verts.Max(v => v.x), verts.Max(v => v.y), verts.Max(v => v.z));
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}
	}

	public class MeshFilter : Component
	{
		[SerializeField] Mesh shared;
		bool own;

		public Mesh mesh {
			get {
				if (!own)
					shared = shared == null ? new Mesh() : shared.Copy();
				own = true;
				return shared;
			}
			set { shared = value; own = true; }
		}

		public Mesh sharedMesh { get { return shared; } set { shared = value; own = false; } }
	}

	public class MeshCollider : Component { }

	public class Font : Object
	{
		// Nothing renders, so no glyph texture is made.
		public void RequestCharactersInTexture (string characters) { }
	}

	public class TextMesh : Component
	{
		[field: SerializeField] public string text { get; set; } = "";
		[field: SerializeField] public Color color { get; set; } = Color.white;
		[field: SerializeField] public Font font { get; set; }
	}

	public class Animator : Behaviour
	{
		// Nothing animates: the parameter is taken and dropped.
		public void SetBool (string name, bool value) { }
	}

	public class ParticleSystem : Component
	{
		[field: SerializeField] public bool enableEmission { get; set; } = true;
	}

	public class AudioClip : Object
	{
		public AudioClip (string name = "clip", float length = 1) { this.name = name; this.length = length; }

		public float length { get; }
	}

	// A clip plays for its length, or until stopped when the source loops.
	public class AudioSource : Behaviour
	{
		[field: SerializeField] public AudioClip clip { get; set; }
		[field: SerializeField] public bool loop { get; set; }
		bool playing;
		float started;

		public bool isPlaying { get { return playing && clip != null && (loop || Time.time < started + clip.length); } }

		public void Play ()
		{
			playing = true;
			started = Time.time;
		}

		public void Stop () { playing = false; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine (Vector3 from, Vector3 to) { }
		public static void DrawWireSphere (Vector3 center, float radius) { }
	}
}
