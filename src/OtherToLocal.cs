/// <summary>
/// Maps points from one Transform's local space into another's by passing them through world space:
/// first the other Transform's local-to-world matrix, then the local Transform's world-to-local
/// matrix. The rest is a set of Unity components that change values over time. DimmableLight fades
/// a Light's intensity in a coroutine that is started and stopped by name. GlobalLight is a
/// directional light created on first use whose color, intensity and the scene's ambient light
/// crossfade in LateUpdate toward values set through static SetValue calls. Fade and SepiaFade step
/// a material alpha or a sepia amount each frame while a direction flag is set, and
/// AnimationHandler forwards calls to the Player on its parent.
/// </summary>
public static class OtherToLocal
	{
		/// <summary>
		/// Matrices are passed by ref, so the iterators below can hand over one cached pair for
		/// every vertex without copying it. MultiplyPoint3x4 uses only the affine part of each
		/// matrix.
		/// </summary>
		public static UnityEngine.Vector3 Transformed(ref UnityEngine.Matrix4x4 otherLocalToWorld, ref UnityEngine.Matrix4x4 localWorldToLocal, UnityEngine.Vector3 v)
		{
			return localWorldToLocal.MultiplyPoint3x4(otherLocalToWorld.MultiplyPoint3x4(v));
		}

		/// <summary>
		/// Reads both matrices from the Transforms on every call. Example: if other sits at world
		/// (1,0,0) with no rotation and unit scale, and local sits at the origin the same way, v =
		/// (0,0,0) maps to (1,0,0).
		/// </summary>
		public static UnityEngine.Vector3 Transformed(UnityEngine.Transform other, UnityEngine.Transform local, UnityEngine.Vector3 v)
		{
			UnityEngine.Matrix4x4 m = local.worldToLocalMatrix;
			UnityEngine.Matrix4x4 w = other.localToWorldMatrix;
			return m.MultiplyPoint3x4(w.MultiplyPoint3x4(v));
		}

		/// <summary>
		/// Returns the enumerator of a lazy iterator, so the matrices are read on the first
		/// MoveNext, not at this call, and the sequence can be walked only once.
		/// </summary>
		public static System.Collections.Generic.IEnumerator<UnityEngine.Vector2> Transformed1x1(UnityEngine.Transform other, UnityEngine.Transform local)
		{
			return TransformedSquare(other, local).GetEnumerator();
		}

		public static System.Collections.Generic.IEnumerator<UnityEngine.Vector3> Transformed3_1x1(UnityEngine.Transform other, UnityEngine.Transform local)
		{
			return TransformedSquare3(other, local).GetEnumerator();
		}

		/// <summary>
		/// The input points get z = 0 before mapping, and the z of each result is dropped.
		/// </summary>
		public static System.Collections.Generic.IEnumerator<UnityEngine.Vector2> Transformed(UnityEngine.Transform other, UnityEngine.Transform local, System.Collections.Generic.IEnumerable<UnityEngine.Vector2> verts)
		{
			return TransformedVerts(other, local, verts).GetEnumerator();
		}

		/// <summary>
		/// Reads the matrices once and writes only indices 0 to 3 of result in place. Both arrays
		/// must hold at least four elements, or an IndexOutOfRangeException is thrown.
		/// </summary>
		public static void Transformed4(UnityEngine.Transform other, UnityEngine.Transform local, UnityEngine.Vector2[] verts, ref UnityEngine.Vector2[] result)
		{
			UnityEngine.Matrix4x4 w = other.localToWorldMatrix;
			UnityEngine.Matrix4x4 m = local.worldToLocalMatrix;
			result[0] = (UnityEngine.Vector2)m.MultiplyPoint3x4(w.MultiplyPoint3x4((UnityEngine.Vector3)verts[0])); result[1] = (UnityEngine.Vector2)m.MultiplyPoint3x4(w.MultiplyPoint3x4((UnityEngine.Vector3)verts[1])); result[2] = (UnityEngine.Vector2)m.MultiplyPoint3x4(w.MultiplyPoint3x4((UnityEngine.Vector3)verts[2])); result[3] = (UnityEngine.Vector2)m.MultiplyPoint3x4(w.MultiplyPoint3x4((UnityEngine.Vector3)verts[3]));
		}

		/// <summary>
		/// Each square corner becomes a Vector3 with z = 0, so the square lies in the other
		/// Transform's XY plane. The Vector2 cast then drops the z of each mapped corner.
		/// </summary>
		private static System.Collections.Generic.IEnumerable<UnityEngine.Vector2> TransformedSquare(UnityEngine.Transform other, UnityEngine.Transform local)
		{
			UnityEngine.Matrix4x4 w = other.localToWorldMatrix;
			UnityEngine.Matrix4x4 m = local.worldToLocalMatrix;
			foreach (UnityEngine.Vector2 v in MathOfPlanes.StandardSquare)
			{
				yield return (UnityEngine.Vector2)OtherToLocal.Transformed(ref w, ref m, (UnityEngine.Vector3)v);
			}
		}

		/// <summary>
		/// Keeps the mapped z, so callers can see how far each corner lies off the local
		/// Transform's XY plane.
		/// </summary>
		private static System.Collections.Generic.IEnumerable<UnityEngine.Vector3> TransformedSquare3(UnityEngine.Transform other, UnityEngine.Transform local)
		{
			UnityEngine.Matrix4x4 w = other.localToWorldMatrix;
			UnityEngine.Matrix4x4 m = local.worldToLocalMatrix;
			foreach (UnityEngine.Vector2 v in MathOfPlanes.StandardSquare)
			{
				yield return OtherToLocal.Transformed(ref w, ref m, (UnityEngine.Vector3)v);
			}
		}

		/// <summary>
		/// The matrices are captured once, at the first MoveNext. If either Transform moves while
		/// the sequence is being walked, later points still use the old matrices.
		/// </summary>
		private static System.Collections.Generic.IEnumerable<UnityEngine.Vector2> TransformedVerts(UnityEngine.Transform other, UnityEngine.Transform local, System.Collections.Generic.IEnumerable<UnityEngine.Vector2> verts)
		{
			UnityEngine.Matrix4x4 w = other.localToWorldMatrix;
			UnityEngine.Matrix4x4 m = local.worldToLocalMatrix;
			foreach (UnityEngine.Vector2 v in verts)
			{
				yield return (UnityEngine.Vector2)OtherToLocal.Transformed(ref w, ref m, (UnityEngine.Vector3)v);
			}
		}
	}
	
	/// <summary>
	/// Light intensity is a linear blend between minIntensity and maxIntensity, weighted by a
	/// fraction from 0 to 1. The fraction starts at 0, so Awake leaves the light at minIntensity
	/// and disabled.
	/// </summary>
	[System.Serializable]
public class DimmableLight : UnityEngine.MonoBehaviour
{
	[System.Serializable]
	public enum DimMode
	{
		Up,
		Down,
		None
	}

	/// <summary>
	/// Seconds for a full 0 to 1 fade. A value of 0 makes the per-tick step infinite, so the fade
	/// reaches its end on the first tick.
	/// </summary>
	public float dimTime;

	public float maxIntensity;

	public float minIntensity;

	private float currentIntensity;

	/// <summary>
	/// Set to None when no fade is running. TurnOn and TurnOff read it to decide whether to stop a
	/// running fade.
	/// </summary>
	private DimmableLight.DimMode currentDimMode;

	public DimmableLight()
	{
		this.dimTime = 1f;
		this.currentDimMode = DimmableLight.DimMode.None;
	}

	public void Awake()
	{
		this.UpdateLightIntensity();
		this.light.enabled = false;
	}

	/// <summary>
	/// Unity calls Reset when the component is added or reset in the editor. It takes the Light's
	/// present intensity as the maximum.
	/// </summary>
	public void Reset()
	{
		this.maxIntensity = this.light.intensity;
		this.minIntensity = 0f;
	}

	public void UpdateLightIntensity()
	{
		// Example: with max 2, min 0.5 and fraction 0.25, the intensity is 2·0.25 + 0.5·0.75 =
		// 0.875.
		this.light.intensity = this.maxIntensity * this.currentIntensity + this.minIntensity * (1f - this.currentIntensity);
	}

	/// <summary>
	/// Starts from the present fraction, so a fade that was stopped partway continues from where it
	/// stopped. The Light is enabled before an Up fade. TurnOn and TurnOff stop this coroutine by
	/// its string name, so it must also be started by name.
	/// </summary>
	public System.Collections.IEnumerator Dim(DimMode mode)
	{
		this.currentDimMode = mode;
		if (this.currentDimMode == DimmableLight.DimMode.Up)
		{
			this.light.enabled = true;
		}
		float currentDeltaTime = 0.05f;
		// Step of the 0..1 fraction per 0.05 s tick. With dimTime 1, the step is 0.05, so a full
		// fade takes 20 ticks.
		float deltaIntensity = currentDeltaTime / this.dimTime;
		// Tick index. Each target is startIntensity plus or minus count·delta, computed afresh
		// from the start rather than accumulated, so rounding errors do not build up.
		int count = 1;
		float startIntensity = this.currentIntensity;
		float startTime = UnityEngine.Time.time;
		while (mode == DimmableLight.DimMode.Up && this.currentIntensity < 1f || mode == DimmableLight.DimMode.Down && this.currentIntensity > 0f)
		{
			if (mode == DimmableLight.DimMode.Up)
			{
				this.currentIntensity = UnityEngine.Mathf.Min(startIntensity + count * deltaIntensity, 1f);
			}
			else
			{
				this.currentIntensity = UnityEngine.Mathf.Max(startIntensity - count * deltaIntensity, 0f);
			}
			UpdateLightIntensity();
			// Waits until the absolute time startTime + count·0.05 rather than a fixed 0.05 s, so
			// late frames do not push back the rest of the schedule. For example, tick 3 resumes
			// at startTime + 0.15.
			yield return new UnityEngine.WaitForSeconds(startTime + count * currentDeltaTime - UnityEngine.Time.time);
			count = checked(count + 1);
		}
		// This is reached only when a fade runs to completion. A coroutine stopped by TurnOn or
		// TurnOff never runs these lines, and the Dim that replaces it sets currentDimMode itself.
		if (this.currentDimMode == DimmableLight.DimMode.Down)
		{
			this.light.enabled = false;
		}
		this.currentDimMode = DimmableLight.DimMode.None;
	}

	/// <summary>
	/// Does nothing while an Up fade is running. It stops a running Down fade first, so the two
	/// fades never run together. The new fade starts only when the GameObject is active.
	/// </summary>
	public void TurnOn()
	{
		if (this.currentDimMode != DimmableLight.DimMode.Up)
		{
			if (this.currentDimMode == DimmableLight.DimMode.Down)
			{
				base.StopCoroutine("Dim");
			}
			if (this.gameObject.activeSelf)
			{
				base.StartCoroutine("Dim", DimmableLight.DimMode.Up);
			}
		}
	}

	/// <summary>
	/// Mirrors TurnOn: it stops a running Up fade and starts a Down fade, which disables the Light
	/// when it finishes.
	/// </summary>
	public void TurnOff()
	{
		if (this.currentDimMode != DimmableLight.DimMode.Down)
		{
			if (this.currentDimMode == DimmableLight.DimMode.Up)
			{
				base.StopCoroutine("Dim");
			}
			if (this.gameObject.activeSelf)
			{
				base.StartCoroutine("Dim", DimmableLight.DimMode.Down);
			}
		}
	}
}
	
	/// <summary>
	/// Disables its Light in Start only in play mode, so the light shows in the editor but not
	/// while the game runs.
	/// </summary>
	[System.Serializable]
public class EditorLight : UnityEngine.MonoBehaviour
{
	public EditorLight()
	{
	}

	public void Start()
	{
		if (UnityEngine.Application.isPlaying)
		{
			this.light.enabled = false;
		}
	}
}
	
	/// <summary>
	/// A single instance is registered in Awake. SetValue creates it on demand, and
	/// RequireComponent attaches the Light it drives.
	/// </summary>
	[UnityEngine.RequireComponent(typeof(UnityEngine.Light))]
[System.Serializable]
public class GlobalLight : UnityEngine.MonoBehaviour
{
	[System.NonSerialized]
	private static GlobalLight instance;

	/// <summary>
	/// Set in OnDisable. It stops SetValue from creating a new light during teardown until Unblock
	/// clears it.
	/// </summary>
	[System.NonSerialized]
	private static bool destructing;

	public float crossfadeTime;

	private UnityEngine.Color previousColor;

	private UnityEngine.Color targetColor;

	private float previousIntensity;

	private float targetIntensity;

	private bool blackAmbientLight;

	/// <summary>
	/// The ambient color at the moment of the last SetValue. The ambient fade starts from this
	/// color.
	/// </summary>
	private UnityEngine.Color ambientLightAnchor;

	/// <summary>
	/// The Time.time at which the current fade ends. LateUpdate snaps to the targets once this time
	/// has passed.
	/// </summary>
	private float targetTime;

	private float fadeDuration;

	private UnityEngine.Light localLight;

	public GlobalLight()
	{
		this.crossfadeTime = 1f;
	}

	public static void Unblock()
	{
		GlobalLight.destructing = false;
	}

	/// <summary>
	/// Passes useTargetColor = false, so the color target stays whatever it was last set to, and
	/// the fade uses crossfadeTime.
	/// </summary>
	public static void SetValue(float i)
	{
		GlobalLight.SetValue(UnityEngine.Color.black, i, false, 0f, false, false);
	}

	public static void SetValue(UnityEngine.Color c, float i)
	{
		GlobalLight.SetValue(c, i, true, 0f, false, false);
	}

	public static void SetValue(UnityEngine.Color c, float i, float fadeTime)
	{
		GlobalLight.SetValue(c, i, true, fadeTime, true, false);
	}

	public static void SetValue(UnityEngine.Color c, float i, bool blackAmbientLight_)
	{
		GlobalLight.SetValue(c, i, true, 0f, false, blackAmbientLight_);
	}

	public static void SetValue(UnityEngine.Color c, float i, float fadeTime, bool blackAmbientLight_)
	{
		GlobalLight.SetValue(c, i, true, fadeTime, true, blackAmbientLight_);
	}

	/// <summary>
	/// Creating the GameObject with this component runs Awake at once, which sets instance, so the
	/// block below applies on the very first call.
	/// </summary>
	private static void SetValue(UnityEngine.Color c, float i, bool useTargetColor, float fadeTime, bool useFadeTime, bool blackAmbientLight_)
	{
		if (!GlobalLight.destructing && !GlobalLight.instance)
		{
			UnityEngine.GameObject lightObject = new UnityEngine.GameObject("[GlobalLight]", new System.Type[] { typeof(GlobalLight) });
			lightObject.light.type = UnityEngine.LightType.Directional;
			// -16385 is the complement of 1 << 14, so this clears only bit 14 of the culling mask.
			lightObject.light.cullingMask &= -16385;
		}
		if (GlobalLight.instance != null)
		{
			// Example: SetValue(c, 2) fades over crossfadeTime (1 s by default), while SetValue(c,
			// 2, 0.5f) fades over 0.5 s.
			GlobalLight.instance.fadeDuration = !useFadeTime ? GlobalLight.instance.crossfadeTime : fadeTime;
			GlobalLight.instance.targetTime = UnityEngine.Time.time + GlobalLight.instance.fadeDuration;
			// The start values are read from the live Light, so a fade requested during another
			// fade blends on from the present mixed color.
			GlobalLight.instance.previousColor = GlobalLight.instance.localLight.color;
			GlobalLight.instance.previousIntensity = GlobalLight.instance.localLight.intensity;
			GlobalLight.instance.targetIntensity = i;
			if (useTargetColor)
			{
				GlobalLight.instance.targetColor = c;
			}
			GlobalLight.instance.blackAmbientLight = blackAmbientLight_;
			GlobalLight.instance.ambientLightAnchor = UnityEngine.RenderSettings.ambientLight;
		}
	}

	/// <summary>
	/// A later-awakened GlobalLight replaces the registered instance.
	/// </summary>
	public void Awake()
	{
		GlobalLight.instance = this;
		this.localLight = this.light;
	}

	public void OnDisable()
	{
		GlobalLight.destructing = true;
	}

	/// <summary>
	/// Example: SetValue at t = 10 with a 2 s fade gives targetTime 12; at t = 11 the blend is 0.5,
	/// and after t = 12 the values snap to the targets.
	/// </summary>
	public void LateUpdate()
	{
		if (!(this.targetTime >= UnityEngine.Time.time))
		{
			this.localLight.color = this.targetColor;
			this.localLight.intensity = this.targetIntensity;
			UnityEngine.Color ambientColor = !this.blackAmbientLight ? AmbientLighting.standardAmbientColor : UnityEngine.Color.black;
			UnityEngine.RenderSettings.ambientLight = ambientColor;
		}
		else
		{
			// Blend runs 0..1 over the requested fade duration ending at targetTime.
			float blend = UnityEngine.Mathf.InverseLerp(this.targetTime - this.fadeDuration, this.targetTime, UnityEngine.Time.time);
			this.localLight.color = UnityEngine.Color.Lerp(this.previousColor, this.targetColor, blend);
			this.localLight.intensity = UnityEngine.Mathf.Lerp(this.previousIntensity, this.targetIntensity, blend);
			UnityEngine.Color currentAmbient = UnityEngine.RenderSettings.ambientLight;
			UnityEngine.Color targetAmbient = UnityEngine.Color.Lerp(this.ambientLightAnchor, !this.blackAmbientLight ? AmbientLighting.standardAmbientColor : UnityEngine.Color.black, blend);
			// Skips writing to RenderSettings when the blended ambient color already matches.
			if (currentAmbient != targetAmbient)
			{
				UnityEngine.RenderSettings.ambientLight = targetAmbient;
			}
		}
	}
}
	
	[System.Serializable]
public class LightManager : UnityEngine.MonoBehaviour
{
	public System.Collections.Generic.List<DimmableLight> lights;

	public LightManager()
	{
		this.lights = new System.Collections.Generic.List<DimmableLight>();
	}
}
	[System.Serializable]
public class MapElementAnimationContainer : UnityEngine.MonoBehaviour
{
    public UnityEngine.AnimationCurve highAnimation;

    public UnityEngine.AnimationCurve lowAnimation;

    public UnityEngine.AnimationCurve pulseAnimation;
}
	
	[System.Serializable]
public class MapShaderLink : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform positionTransform;

	public UnityEngine.Camera targetCamera;

	public UnityEngine.MeshRenderer targetRenderer;

	/// <summary>
	/// Centers the viewport x on 0 and scales it by the aspect ratio, so the offset is measured in
	/// screen heights. Example: x = 0.75 with aspect 16/9 gives 0.25·1.78 ≈ 0.44.
	/// </summary>
	public void Update()
	{
        var cam = this.targetCamera;
	    var pos = this.positionTransform;
	    var targ = this.targetRenderer;

        UnityEngine.Vector3 viewport = cam.WorldToViewportPoint(pos.position);
		float through = (viewport.x - 0.5f) * cam.aspect;
		// Renderer.material gives this renderer its own material instance, so the value does not
		// reach other objects that share the material.
		targ.material.SetFloat("_XDisplacement", through);
	}
}
	
	/// <summary>
	/// Fades either the material's main color alpha or the alpha of _TintColor, depending on mode.
	/// </summary>
	[System.Serializable]
public class Fade : UnityEngine.MonoBehaviour
{
	public FadeMode mode;

	public float fadeSpeed;

	/// <summary>
	/// When set, the fade-in target is the alpha the material had in Awake; otherwise the target is
	/// 1.
	/// </summary>
	public bool maxAlphaIsCurrentAlpha;

	public bool startAsZeroAlpha;

	private bool fadeOut;

	private bool fadeInn;

	private bool destroyAfterFadeInn;

	private bool destroyAfterFadeOut;

	private float maxAlpha;

	private UnityEngine.Color currentColor;

	/// <summary>
	/// Starts at 0 and changes only in Update. It is not loaded from the material.
	/// </summary>
	private float currentAlpha;

	public Fade()
	{
		this.mode = FadeMode.MainColor;
		this.fadeSpeed = 0.5f;
		this.maxAlphaIsCurrentAlpha = true;
		this.maxAlpha = 1f;
	}

	/// <summary>
	/// Start runs after Awake, so in tint mode the rgb written here comes from the tint captured in
	/// Awake.
	/// </summary>
	public void Start()
	{
		if (this.startAsZeroAlpha)
		{
			if (this.mode == FadeMode.MainColor)
			{
				UnityEngine.Color materialColor = this.renderer.material.color;
				materialColor.a = 0f;
				this.renderer.material.color = materialColor;
			}
			else
			{
				this.renderer.material.SetColor("_TintColor", new UnityEngine.Color(this.currentColor.r, this.currentColor.g, this.currentColor.b, 0f));
			}
		}
	}

	public void Awake()
	{
		this.fadeOut = false;
		this.fadeInn = false;
		if (this.mode == FadeMode.MainColor)
		{
			this.currentColor = this.renderer.material.color;
		}
		else
		{
			this.currentColor = this.renderer.material.GetColor("_TintColor");
		}
		if (this.maxAlphaIsCurrentAlpha)
		{
			this.maxAlpha = this.currentColor.a;
		}
	}

	/// <summary>
	/// Fading out takes priority over fading in. Each frame the alpha moves by fadeSpeed·deltaTime,
	/// so at 0.5 a full 1 to 0 fade takes 2 s. The alpha is not clamped, so it can end slightly
	/// below 0 or above maxAlpha.
	/// </summary>
	public void Update()
	{
		if (this.fadeOut)
		{
			this.currentAlpha -= this.fadeSpeed * UnityEngine.Time.deltaTime;
			if (this.mode == FadeMode.MainColor)
			{
				UnityEngine.Color materialColor = this.renderer.material.color;
				materialColor.a = this.currentAlpha;
				this.renderer.material.color = materialColor;
			}
			else
			{
				this.renderer.material.SetColor("_TintColor", new UnityEngine.Color(this.currentColor.r, this.currentColor.g, this.currentColor.b, this.currentAlpha));
			}
			// The fade stops once the alpha is at or below 0.0001.
			if (!(this.currentAlpha > 0.0001))
			{
				this.fadeOut = false;
				if (this.destroyAfterFadeOut)
				{
					UnityEngine.Object.Destroy(this.gameObject);
				}
			}
		}
		else
		{
			if (this.fadeInn)
			{
				this.currentAlpha += this.fadeSpeed * UnityEngine.Time.deltaTime;
				if (this.mode == FadeMode.MainColor)
				{
					UnityEngine.Color materialColor = this.renderer.material.color;
					materialColor.a = this.currentAlpha;
					this.renderer.material.color = materialColor;
				}
				else
				{
					this.renderer.material.SetColor("_TintColor", new UnityEngine.Color(this.currentColor.r, this.currentColor.g, this.currentColor.b, this.currentAlpha));
				}
				if (!(this.currentAlpha < this.maxAlpha))
				{
					this.fadeInn = false;
					if (this.destroyAfterFadeInn)
					{
						UnityEngine.Object.Destroy(this.gameObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears the fade-in flag so that only one direction is active at a time.
	/// </summary>
	public void FadeOut()
	{
		this.fadeOut = true;
		this.fadeInn = false;
	}

	/// <summary>
	/// The destroy flag is never cleared, so a later fade-out will still destroy the object.
	/// </summary>
	public void FadeOutAndDestroy()
	{
		this.destroyAfterFadeOut = true;
		this.FadeOut();
	}

	public void FadeInn()
	{
		this.FadeInn(this.fadeSpeed);
	}

	/// <summary>
	/// Overwrites fadeSpeed for good, so later fades in either direction also use this speed.
	/// </summary>
	public void FadeInn(float speed)
	{
		this.fadeSpeed = speed;
		this.fadeInn = true;
		this.fadeOut = false;
	}

	public void FadeInnAndDestroy()
	{
		this.destroyAfterFadeInn = true;
		this.FadeInn();
	}
}
	
	/// <summary>
	/// Same stepping pattern as Fade, applied to target.effectAmount. Unlike Fade, the starting
	/// amount is read from the target in Awake, so target must be assigned before Awake runs.
	/// </summary>
	[System.Serializable]
public class SepiaFade : UnityEngine.MonoBehaviour
{
	public float fadeSpeed;

	public float maxSepia;

	private bool fadeOut;

	private bool fadeInn;

	private float currentSepia;

	public SepiaToneEffect target;

	public SepiaFade()
	{
		this.fadeSpeed = 0.5f;
		this.maxSepia = 1f;
	}

	public void Start()
	{
	}

	public void Awake()
	{
		this.fadeOut = false;
		this.fadeInn = false;
		this.currentSepia = this.target.effectAmount;
	}

	public void Update()
	{
		if (this.fadeOut)
		{
			// Each frame the amount drops by fadeSpeed·deltaTime. It stops at or below 0.0001 and
			// may end slightly below 0.
			this.currentSepia -= this.fadeSpeed * UnityEngine.Time.deltaTime;
			this.target.effectAmount = this.currentSepia;
			if (!(this.currentSepia > 0.0001))
			{
				this.fadeOut = false;
			}
		}
		else
		{
			if (this.fadeInn)
			{
				this.currentSepia += this.fadeSpeed * UnityEngine.Time.deltaTime;
				this.target.effectAmount = this.currentSepia;
				// Fading in stops once the amount reaches maxSepia, possibly overshooting by part
				// of one frame's step.
				if (!(this.currentSepia < this.maxSepia))
				{
					this.fadeInn = false;
				}
			}
		}
	}

	public void FadeOut()
	{
		this.fadeOut = true;
		this.fadeInn = false;
	}

	public void FadeInn()
	{
		this.FadeInn(this.fadeSpeed);
	}

	public void FadeInn(float speed)
	{
		this.fadeSpeed = speed;
		this.fadeInn = true;
		this.fadeOut = false;
	}
}
	
	/// <summary>
	/// Each public method forwards to one method on the Player found on the parent object.
	/// </summary>
	[System.Serializable]
public class AnimationHandler : UnityEngine.MonoBehaviour
{
	protected Player player;

	/// <summary>
	/// Throws a NullReferenceException if this object has no parent. If the parent has no Player,
	/// the later forwarding calls throw instead.
	/// </summary>
	public void Awake()
	{
		this.player = this.transform.parent.GetComponent<Player>();
	}

	public void launch()
	{
		this.player.endLaunch();
	}

	public void wallLaunch()
	{
		this.player.endWallLaunch();
	}

	public void punchUp()
	{
		this.player.endPunchUp();
	}

	public void punchForward()
	{
		this.player.endPunchForward();
	}

	public void punchDown()
	{
		this.player.endPunchDown();
	}

	public void footstepSound()
	{
		this.player.footstepSound();
	}

	public void footstepWallSound()
	{
		this.player.footstepWallSound();
	}

	public void handstepSound()
	{
		this.player.handstepSound();
	}

	public void removePickupObject()
	{
		this.player.OnRemovePickupObject();
	}

	public void throwCrown()
	{
		this.player.ThrowCrown();
	}
}
	[System.Serializable]
public class Blink : UnityEngine.MonoBehaviour
{
}
	
	[System.Serializable]
public class BlinkTarget : UnityEngine.MonoBehaviour
{
}
