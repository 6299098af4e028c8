// Stand-in for Unity's Camera and Light (UnityEngine): their settings, and real perspective/orthographic
// projections through the camera's transform; nothing is rendered.
using System;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }
	public enum TransparencySortMode { Default = 0, Perspective = 1, Orthographic = 2 }
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

	public sealed class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
		public int cullingMask = -1;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
		public TransparencySortMode transparencySortMode;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public Texture targetTexture;
		float m_aspect = -1f;

		public static Camera current { get { return null; } }

		public static Camera[] allCameras
		{
			get { return Array.FindAll((Camera[])FindObjectsOfType(typeof(Camera)), c => c.enabled); }
		}

		// The first enabled camera tagged "MainCamera"; the first enabled camera when none is tagged.
		public static Camera main
		{
			get
			{
				// Unity gives null when no enabled camera carries the MainCamera tag; falling back
				// to the first enabled camera happens only in this stub.
				Camera[] all = allCameras;
				foreach (var c in all) if (c.gameObject.tag == "MainCamera") return c;
				return all.Length > 0 ? all[0] : null;
			}
		}

		/// <summary>
		/// The player settings are never read, so UsePlayerSettings always reports Forward.
		/// </summary>
		public RenderingPath actualRenderingPath { get { return renderingPath == RenderingPath.UsePlayerSettings ? RenderingPath.Forward : renderingPath; } }

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }
		public float aspect
		{
			get { if (m_aspect > 0f) return m_aspect; Rect p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; }
			set { m_aspect = value; }
		}
		public void ResetAspect() { m_aspect = -1f; }

		/// <summary>
		/// The body is empty, so nothing is drawn and targetTexture is left as it was, unlike
		/// Unity, which renders the camera's view when this is called.
		/// </summary>
		public void Render() { }

		// Half sizes of the view at distance d along the camera's forward axis.
		float HalfHeight(float d) { return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * d; }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 p = Quaternion.Inverse(t.rotation) * (position - t.position);
			float hh = HalfHeight(p.z);
			if (hh == 0f) return new Vector3(0.5f, 0.5f, p.z);
			return new Vector3(p.x / (hh * aspect) * 0.5f + 0.5f, p.y / hh * 0.5f + 0.5f, p.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Transform t = transform;
			float hh = HalfHeight(position.z);
			Vector3 p = new Vector3((position.x - 0.5f) * 2f * hh * aspect, (position.y - 0.5f) * 2f * hh, position.z);
			return t.position + t.rotation * p;
		}
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.width != 0f ? (position.x - p.x) / p.width : 0f, p.height != 0f ? (position.y - p.y) / p.height : 0f, position.z);
		}
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Transform t = transform;
			return new Ray(origin, orthographic ? t.rotation * Vector3.forward : origin - t.position);
		}
		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}

	public sealed class Light : Behaviour
	{
		public float intensity = 1f, range = 10f, spotAngle = 30f, shadowStrength = 1f;
		public Color color = Color.white;
		public LightType type = LightType.Point;
		public int cullingMask = -1;
		public LightShadows shadows;
	}
}
