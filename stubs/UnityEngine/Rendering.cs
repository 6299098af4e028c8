// Stand-in for Unity's rendering objects (UnityEngine.Renderer, Material, Shader, Mesh, MeshFilter, Texture,
// Texture2D, MovieTexture, LineRenderer, ...): they keep their state; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public class Shader : Object
	{
		public int renderQueue = 2000;
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		// The same placeholder for the same name, as long as it lives.
		public static Shader Find(string name)
		{
			Shader s;
			// Any name yields a shader here, made on first request; Unity's Shader.Find returns
			// null when no shader of that name exists.
			if (!found.TryGetValue(name, out s) || s == null) found[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		int m_renderQueue = -1;
		internal Renderer m_instanceOf;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Material() { shader = Shader.Find("Diffuse"); }
		public Material(Shader shader) { this.shader = shader; }
		/// <summary>
		/// The contents argument is ignored and the material gets the Diffuse placeholder, while
		/// Unity's constructor builds a shader from that source text.
		/// </summary>
		public Material(string contents) : this() { }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			m_renderQueue = source.m_renderQueue;
			CopyPropertiesFromMaterial(source);
		}

		public void CopyPropertiesFromMaterial(Material mat)
		{
			foreach (var kv in mat.colors) colors[kv.Key] = kv.Value;
			foreach (var kv in mat.floats) floats[kv.Key] = kv.Value;
			foreach (var kv in mat.vectors) vectors[kv.Key] = kv.Value;
			foreach (var kv in mat.textures) textures[kv.Key] = kv.Value;
			foreach (var kv in mat.offsets) offsets[kv.Key] = kv.Value;
			foreach (var kv in mat.scales) scales[kv.Key] = kv.Value;
		}

		public int renderQueue
		{
			get { return m_renderQueue >= 0 ? m_renderQueue : shader != null ? shader.renderQueue : 2000; }
			set { m_renderQueue = value; }
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		// Unset colors read as white, the default of the shaders' colour properties.
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public float GetFloat(string propertyName) { float f; floats.TryGetValue(propertyName, out f); return f; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public Vector4 GetVector(string propertyName) { Vector4 v; vectors.TryGetValue(propertyName, out v); return v; }
		public void SetVector(string propertyName, Vector4 vector) { vectors[propertyName] = vector; }
		public Texture GetTexture(string propertyName) { Texture t; textures.TryGetValue(propertyName, out t); return t; }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; offsets.TryGetValue(propertyName, out v); return v; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureScale(string propertyName) { Vector2 v; return scales.TryGetValue(propertyName, out v) ? v : Vector2.one; }
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
		public bool HasProperty(string propertyName)
		{
			// Unity asks the material's shader; here _Color and _MainTex always count, others only
			// after a colour, float, vector or texture was set under that name, and offsets or
			// scales never count.
			return propertyName == "_Color" || propertyName == "_MainTex" || colors.ContainsKey(propertyName) || floats.ContainsKey(propertyName)
				|| vectors.ContainsKey(propertyName) || textures.ContainsKey(propertyName);
		}
	}

	public class Renderer : Component
	{
		bool m_enabled = true;
		Material[] m_materials = new Material[0];
		public bool castShadows = true, receiveShadows = true;
		public int sortingOrder, lightmapIndex = -1;
		public string sortingLayerName = "Default";

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		/// <summary>
		/// Unity's isVisible is true when some camera sees the renderer; here it only needs the
		/// renderer enabled and its object active in the hierarchy.
		/// </summary>
		public bool isVisible { get { return m_enabled && gameObject != null && gameObject.activeInHierarchy; } }

		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set { var m = (Material[])m_materials.Clone(); if (m.Length == 0) m = new Material[1]; m[0] = value; m_materials = m; }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])m_materials.Clone(); }
			set { m_materials = value != null ? (Material[])value.Clone() : new Material[0]; }
		}

		// The first read gives this renderer its own copy of the shared material, as Unity does; a renderer
		// with no material gets a blank one, since the art is not there.
		public Material material
		{
			get
			{
				if (m_materials.Length == 0 || m_materials[0] == null) sharedMaterial = new Material();
				return Instanced(0);
			}
			set { sharedMaterial = value; if ((object)value != null) value.m_instanceOf = this; }
		}
		public Material[] materials
		{
			get { var r = new Material[m_materials.Length]; for (int i = 0; i < r.Length; i++) r[i] = m_materials[i] == null ? null : Instanced(i); return r; }
			set { sharedMaterials = value; foreach (var m in m_materials) if ((object)m != null) m.m_instanceOf = this; }
		}

		Material Instanced(int i)
		{
			Material m = m_materials[i];
			if (m.m_instanceOf == this) return m;
			var copy = new Material(m) { name = m.name + " (Instance)", m_instanceOf = this };
			var arr = (Material[])m_materials.Clone();
			arr[i] = copy;
			m_materials = arr;
			return copy;
		}

		// World bounds of the mesh when there is one, else a box of the object's scale at its position.
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				MeshFilter f = GetComponent<MeshFilter>();
				Mesh mesh = f != null ? f.sharedMesh : null;
				if (mesh == null && this is SkinnedMeshRenderer) mesh = ((SkinnedMeshRenderer)this).sharedMesh;
				if (mesh == null || mesh.vertexCount == 0)
				{
					Vector3 s = t.lossyScale;
					return new Bounds(t.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
				}
				Bounds lb = mesh.bounds;
				Matrix4x4 m = t.localToWorldMatrix;
				Bounds wb = new Bounds(m.MultiplyPoint3x4(lb.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 e = lb.extents;
					wb.Encapsulate(m.MultiplyPoint3x4(lb.center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
				}
				return wb;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public bool updateWhenOffscreen;
	}

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		internal Color m_startColor = Color.white, m_endColor = Color.white;
		internal float m_startWidth = 1f, m_endWidth = 1f;
		internal Vector3[] m_positions = new Vector3[2];

		public void SetColors(Color start, Color end) { m_startColor = start; m_endColor = end; }
		public void SetWidth(float start, float end) { m_startWidth = start; m_endWidth = end; }
		public void SetVertexCount(int count)
		{
			var p = new Vector3[Math.Max(0, count)];
			Array.Copy(m_positions, p, Math.Min(p.Length, m_positions.Length));
			m_positions = p;
		}
		public void SetPosition(int index, Vector3 position)
		{
			var p = (Vector3[])m_positions.Clone();
			p[index] = position;
			m_positions = p;
		}
	}

	public class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0], m_normals = new Vector3[0];
		Vector2[] m_uv = new Vector2[0], m_uv2 = new Vector2[0];
		Color[] m_colors = new Color[0];
		int[] m_triangles = new int[0];
		public Bounds bounds;

		static T[] Copy<T>(T[] a) { return a != null ? (T[])a.Clone() : new T[0]; }

		public int vertexCount { get { return m_vertices.Length; } }
		public Vector3[] vertices { get { return Copy(m_vertices); } set { m_vertices = Copy(value); RecalculateBounds(); } }
		public Vector3[] normals { get { return Copy(m_normals); } set { m_normals = Copy(value); } }
		public Vector2[] uv { get { return Copy(m_uv); } set { m_uv = Copy(value); } }
		public Vector2[] uv2 { get { return Copy(m_uv2); } set { m_uv2 = Copy(value); } }
		public Color[] colors { get { return Copy(m_colors); } set { m_colors = Copy(value); } }
		public int[] triangles { get { return Copy(m_triangles); } set { m_triangles = Copy(value); } }

		public void Clear()
		{
			m_vertices = new Vector3[0]; m_normals = new Vector3[0]; m_uv = new Vector2[0]; m_uv2 = new Vector2[0];
			m_colors = new Color[0]; m_triangles = new int[0]; bounds = new Bounds();
		}
		/// <summary>
		/// No effect here; in Unity it only hints that the mesh will be changed often.
		/// </summary>
		public void MarkDynamic() { }

		public void RecalculateBounds()
		{
			if (m_vertices.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(m_vertices[0], Vector3.zero);
			foreach (var v in m_vertices) b.Encapsulate(v);
			bounds = b;
		}

		// Area-weighted face normals summed at each vertex.
		public void RecalculateNormals()
		{
			var n = new Vector3[m_vertices.Length];
			for (int i = 0; i + 2 < m_triangles.Length; i += 3)
			{
				int a = m_triangles[i], b = m_triangles[i + 1], c = m_triangles[i + 2];
				Vector3 f = Vector3.Cross(m_vertices[b] - m_vertices[a], m_vertices[c] - m_vertices[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			m_normals = n;
		}

		internal Mesh CloneMesh()
		{
			var m = new Mesh { name = name + " Instance" };
			m.m_vertices = m_vertices; m.m_normals = m_normals; m.m_uv = m_uv; m.m_uv2 = m_uv2;
			m.m_colors = m_colors; m.m_triangles = m_triangles; m.bounds = bounds;
			return m;
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_mesh;
		int m_meshOwner;

		public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; m_meshOwner = 0; } }
		// The first read gives this filter its own copy of the shared mesh (an empty one when there is none).
		public Mesh mesh
		{
			get
			{
				if (m_meshOwner != GetInstanceID() || m_mesh == null)
				{
					m_mesh = m_mesh != null ? m_mesh.CloneMesh() : new Mesh();
					m_meshOwner = GetInstanceID();
				}
				return m_mesh;
			}
			set { m_mesh = value; m_meshOwner = GetInstanceID(); }
		}
	}

	public class Texture : Object
	{
		protected int m_width = 1, m_height = 1;
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;
		public int anisoLevel = 1;

		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
	}

	public class Texture2D : Texture
	{
		Color[] m_pixels;
		public TextureFormat format = TextureFormat.ARGB32;
		public bool mipmap;

		internal Texture2D() : this(1, 1) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_width = width; m_height = height; this.format = format; this.mipmap = mipmap;
			m_pixels = new Color[Math.Max(0, width * height)];
		}

		int Index(int x, int y)
		{
			if (wrapMode == TextureWrapMode.Repeat) { x = ((x % m_width) + m_width) % m_width; y = ((y % m_height) + m_height) % m_height; }
			else { x = Mathf.Clamp(x, 0, m_width - 1); y = Mathf.Clamp(y, 0, m_height - 1); }
			return y * m_width + x;
		}
		public Color GetPixel(int x, int y) { return m_pixels.Length == 0 ? Color.clear : m_pixels[Index(x, y)]; }
		public void SetPixel(int x, int y, Color color)
		{
			// Out-of-range coordinates are dropped here, while Unity's SetPixel repeats or clamps
			// them by the wrap mode, as GetPixel does in this stub.
			if (x >= 0 && y >= 0 && x < m_width && y < m_height) m_pixels[y * m_width + x] = color;
		}
		public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }
		public void SetPixels(Color[] colors) { if (colors.Length >= m_pixels.Length) Array.Copy(colors, m_pixels, m_pixels.Length); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize(int width, int height) { m_width = width; m_height = height; m_pixels = new Color[width * height]; return true; }
	}

	// A movie without art plays for the length of its sound track (a one-second placeholder clip).
	public sealed class MovieTexture : Texture
	{
		public bool loop;
		AudioClip m_audioClip;
		bool m_playing;
		float m_elapsed, m_startedAt;

		public AudioClip audioClip { get { if ((object)m_audioClip == null) m_audioClip = new AudioClip { name = name }; return m_audioClip; } }
		/// <summary>
		/// Fixed true here; in Unity it is false until the movie has loaded far enough to play.
		/// </summary>
		public bool isReadyToPlay { get { return true; } }
		public float duration { get { return audioClip.length; } }
		float Elapsed { get { return m_elapsed + (m_playing ? Time.realtimeSinceStartup - m_startedAt : 0f); } }
		public bool isPlaying { get { return m_playing && (loop || Elapsed < duration); } }

		public void Play()
		{
			if (m_playing && !isPlaying) { m_playing = false; m_elapsed = 0f; }
			if (m_playing) return;
			m_playing = true; m_startedAt = Time.realtimeSinceStartup;
		}
		public void Pause() { if (m_playing) { m_elapsed = Elapsed; m_playing = false; } }
		public void Stop() { m_playing = false; m_elapsed = 0f; }
	}
}
