/*
 * Moves the camera every frame toward the player's tracking position, optionally projected onto a
 * camera rail, by blending the old and new positions with a spring weight adjusted for frame rate.
 * Static entry points reach the instance stored in Awake and let other code enter and leave rails,
 * show death, fade and loading overlays parented to the camera, and schedule a respawn. Entered
 * rails are kept in a list, and the current rail changes only when the list shrinks or grows to
 * one or to zero. SetRail then applies sun shafts, spring tightness and global light. A warp
 * requested before a rail change freezes tracking until SetRail turns it into a one-frame snap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class CameraController : MonoBehaviour {
	[System.NonSerialized]
	public static CameraController controller;
	
	public Player player;
	/// <summary>
	/// Rails the player is currently inside. EnterRail keeps duplicates out.
	/// </summary>
	protected System.Collections.Generic.List<CameraRail> rails = new System.Collections.Generic.List<CameraRail>();
	protected CameraRail currentRail = null;
	
	public Vector3 specialOffset = Vector3.zero;

	private Transform localTransform;
	
	/// <summary>
	/// Each forward/backward pair sums to 1. In LateUpdate, backward is the share of the old
	/// position kept per 1/60 s of frame time. The "Current" pair holds the value chosen by the
	/// last SetRail, so _spawn can restore it after Death switches to the tight pair.
	/// </summary>
	private float springForceForwardStandard = 0.15f;
	private float springForceBackwardStandard = 0.85f;
	
	private float springForceForwardTight = 0.25f;
	private float springForceBackwardTight = 0.75f;
	
	private float springForceForwardCurrent = 0.15f;
	private float springForceBackwardCurrent = 0.85f;
	
	private float springForceForward = 0.15f;
	private float springForceBackward = 0.85f;
	
	private bool canInitializePositionWithPlayer = false;
	/// <summary>
	/// Once true, entering the first rail no longer snaps the camera onto it. It is set either by
	/// that first EnterRail or 0.5 s after LateUpdate finds a player.
	/// </summary>
	private bool positionInitialized = false;
	
	/// <summary>
	/// FadeIn records the request here, and the block itself is applied later in LateUpdate.
	/// </summary>
	private bool waitingForPlayerToBlock = false;
	private float timeOfMovementBlock = 0;
	private float secondsToBlock = 0;
	
	public bool initialized = false;
	
	[System.NonSerialized]
	public Camera _cam;
	
	public Camera cam {
		get {
			if (!_cam)
				_cam = GetComponentInChildren<Camera>();
			
			return _cam;
		}
	}

	[System.NonSerialized]
	public static RenderingPath currentRenderPath = RenderingPath.Forward;
	
	public static CameraController SearchAndCacheController() {
		if (!controller)
			controller = (CameraController)UnityEngine.Object.FindObjectOfType(typeof(CameraController));
		
		return controller;
	}
	
	/// <summary>
	/// Outside play mode this is always false, because localTransform and originalZPos are only
	/// filled in by Awake.
	/// </summary>
	public bool displaced {
		get {
			bool result = Application.isPlaying;
			
			if (result) {
				result = !Mathf.Approximately(originalZPos, localTransform.position.z);
			}
			
			return result;
		}
	}
	
	public AnimationCurve fixedPosTransition;
	
	[System.NonSerialized]
	float originalZPos;
	
	[System.NonSerialized]
	public float transitionStartTime = float.PositiveInfinity;
	[System.NonSerialized]
	public float transitionEndTime;
	[System.NonSerialized]
	public Vector3 transitionTargetPosition;
	
	/// <summary>
	/// While the flag is set, LateUpdate leaves the camera where it is. The next SetRail turns the
	/// flag into a one-frame snap.
	/// </summary>
	public void WarpAfterNextCameraRailChange() {
		waitingForRailWarp = true;
	}
	
	public void Awake() {
		controller = this;
		localTransform = transform;
		
		originalZPos = localTransform.position.z;
		
		GlobalLight.Unblock();
	}
	
	public void Start () {
		player = Player.player;
		
		// Keeps the camera's own z and copies only x and y from the player's tracking point.
		if (player && !positionInitialized) {
			canInitializePositionWithPlayer = true;
			Vector3 trackPos = player.CameraTrackingPosition();
			localTransform.position = new Vector3(trackPos.x, trackPos.y, localTransform.position.z);
		}
		
		initialized = true;
		
		RefreshRenderPath();
	}
	
	public IEnumerator AssumePositionInitialized() {
		yield return new WaitForSeconds(0.5f);
		positionInitialized = true;
	}
	
	private bool waitingForRailWarp = false;
	private bool		railWarp = false;
	
	private GameObject loadingSpinner = null;
	private int loading = 0;
	private Boo.Lang.List<CameraScreen> deathScreens = new Boo.Lang.List<CameraScreen>();
	private Fade fadeScreen;
	
	public void LateUpdate() {
		if (player) {
			// A zero smoothDeltaTime would divide by zero in catchUp below.
			if (Time.smoothDeltaTime == 0)
				return;
			
			if (waitingForPlayerToBlock) {
				waitingForPlayerToBlock = false;
				// Blocks only for the time remaining since FadeIn. For example, a 2 s request seen
				// 0.3 s later blocks for 1.7 s.
				if ( secondsToBlock - ( Time.time - timeOfMovementBlock ) > 0 )
					player.BlockMovementForSeconds(secondsToBlock - (Time.time-timeOfMovementBlock));
			}
			
			if (waitingForRailWarp)
				return;
			
			
			Vector3 trackingPos = player.CameraTrackingPosition();
			Vector3 currentPos = localTransform.position;
			
			trackingPos.z = currentPos.z;
			
			
			// At a steady 60 fps catchUp is 1, so the old weight is 0.85. At 30 fps it is 2,
			// giving 0.85² ≈ 0.72, which is the same decay per second. The
			// deltaTime/smoothDeltaTime ratio damps single-frame spikes.
			float catchUp = 60 * Time.deltaTime * Time.deltaTime / Time.smoothDeltaTime;
			float oldCameraWeight = Mathf.Clamp01( Mathf.Pow( springForceBackward, catchUp ) );
			float newCameraWeight = 1-oldCameraWeight;
			
			if (currentRail) {
				trackingPos = currentRail.CalculatePoint(trackingPos)+specialOffset;
				
				// Tight mode places the camera exactly on the rail point with no smoothing.
				if (currentRail.tightCameraMode) {
					oldCameraWeight = 0;
					newCameraWeight = 1;
				}
			}
			
			bool warpThisFrame = false;
			
			// A one-frame snap that also skips the fixed-position transition below.
			if (railWarp) {
				railWarp = false;
				
				warpThisFrame = true;
				
				oldCameraWeight = 0;
				newCameraWeight = 1;
			}
			
			// targetDisplacement is a Vector2, so the cast adds z = 0 and depth is left unchanged.
			trackingPos += (Vector3)(currentRail ? currentRail.targetDisplacement : Vector2.zero);
			
			if (Time.time >= transitionStartTime && !warpThisFrame) {
				// InverseLerp clamps to 0..1, so after transitionEndTime the curve stays at its
				// end value until Release.
				float transitionT = Mathf.InverseLerp(transitionStartTime, transitionEndTime, Time.time);
				
				trackingPos = Vector3.Lerp(trackingPos, transitionTargetPosition, fixedPosTransition.Evaluate(transitionT));
			}
			
			Vector3 nextPosition = oldCameraWeight*currentPos + newCameraWeight*trackingPos;
			localTransform.position = nextPosition;
		} else if (!waitingForRailWarp) {
			player = Player.player;
			if (player && !canInitializePositionWithPlayer) {
				canInitializePositionWithPlayer = true;
				StartCoroutine(AssumePositionInitialized());
			}
		}
	}
	
	/// <summary>
	/// Stops the camera animation at once. After the delay it restores the spring values saved by
	/// SetRail, stops the death screens still alive and drops the destroyed ones. Removal happens
	/// in a second pass because a list cannot change while it is being enumerated.
	/// </summary>
	IEnumerator _spawn (float delay) {
		cam.animation.Stop();
		
		yield return new WaitForSeconds(delay);
		
		springForceForward = springForceForwardCurrent;
		springForceBackward = springForceBackwardCurrent;
		
		Boo.Lang.List<CameraScreen> toRemove = new Boo.Lang.List<CameraScreen>();
		foreach (CameraScreen screen in deathScreens) {
			if (screen)
				screen.Stop();
			else
				toRemove.Add(screen);
		}
		
		foreach (CameraScreen s in toRemove) {
			deathScreens.Remove(s);
		}
	}
	
	public static void LoadingPause () {
		if (controller) {
			controller.loading++;
			
			// The counter nests calls. Only the first creates a spinner, one unit in front of the
			// camera.
			if (controller.loading==1) {
				controller.loadingSpinner = (GameObject)Instantiate(GameConfig.config.loadingSpinner);
				
				controller.loadingSpinner.transform.parent = controller.localTransform;
				controller.loadingSpinner.transform.localPosition = new Vector3(0,0,1);
			}
		}
	}
	
	public static void LoadingUnpause () {
		if (controller && controller.loadingSpinner) {
			controller.loading--;
			
			// At zero the spinner's LoadingAnimation parts are stopped. The spinner object itself
			// is not destroyed here.
			if (controller.loading==0) {
				foreach (LoadingAnimation up in controller.loadingSpinner.GetComponentsInChildren<LoadingAnimation>()) {
					up.Stop();
				}
			}
		}
	}
	
	public static void EnterRail(CameraRail rail) {
		if (controller) {
			controller.player = Player.player;
			if (!controller.rails.Contains(rail))
				controller.rails.Add(rail);
			
			int railCount = controller.rails.Count;
			// Only a rail that becomes the sole entry is made current. Entering a second rail
			// leaves the current one unchanged until LeaveRail brings the count back to one.
			if (railCount == 1) {
				controller.SetRail(rail);
				if (!controller.positionInitialized) {
					controller.positionInitialized = true;
					controller.localTransform.position = rail.CalculatePoint(controller.player.CameraTrackingPosition());
				}
			}
		}
	}
	
	public static void LeaveRail(CameraRail rail) {
		if (controller) {
			// Remove returns false for a rail not in the list, and then nothing changes.
			if (controller.rails.Remove(rail)) {
				int railCount = controller.rails.Count;
				if (railCount == 0)
					controller.SetRail(null) ;
				else if (railCount == 1)
					controller.SetRail(controller.rails[0]);
			}
		}
	}
	
	public static void Death() {
		if (controller) {
			// Only the active pair is tightened, so _spawn can restore the rail's values from the
			// "Current" pair.
			controller.springForceForward = controller.springForceForwardTight;
			controller.springForceBackward = controller.springForceBackwardTight;
			
			CameraScreen originalDeathScreen = GameConfig.config.deathScreen;
			CameraScreen deathScreen = (CameraScreen)UnityEngine.Object.Instantiate(originalDeathScreen);
			deathScreen.transform.parent = controller.localTransform;
			deathScreen.transform.localPosition = new Vector3(0,0,1);
			
			deathScreen.Play();
			controller.deathScreens.Add(deathScreen);
		}
	}
	
	public static void FadeOut() {
		if (controller && controller.fadeScreen)
			controller.fadeScreen.FadeOutAndDestroy();
	}
	
	public static void FadeIn(float seconds, float fadeInnSpeed, bool blockPlayerMovement) {
		if (controller) {
			if (blockPlayerMovement) {
				controller.timeOfMovementBlock = Time.time;
				controller.secondsToBlock = seconds;
				controller.waitingForPlayerToBlock = true;
			}
			
			Fade originalFadeScreen = GameConfig.config.fadeScreen;
			// Replaces the stored reference, so FadeOut acts only on the most recent fade.
			controller.fadeScreen = (Fade)UnityEngine.Object.Instantiate(originalFadeScreen);
			
			controller.fadeScreen.transform.parent = controller.localTransform;
			controller.fadeScreen.transform.localPosition = new Vector3(0,0,1);
			
			controller.fadeScreen.FadeInn(fadeInnSpeed);
		}
	}
	
	public static void Spawn (float delay) {
		if (controller)
			controller.StartCoroutine(controller._spawn(delay));
	}
	
	public void SetRail(CameraRail rail) {
		currentRail = rail;
		
		// Converts a pending warp into the one-frame snap that LateUpdate performs.
		if (waitingForRailWarp) {
			railWarp = true;
			waitingForRailWarp = false;
		}
		
		SunShafts sunShafts = GetComponentInChildren<SunShafts>();
		if (sunShafts)
			sunShafts.enabled = currentRail ? currentRail.activatesSunShafts : false;
		
		if (sunShafts && sunShafts.enabled) {
			ShaftCaster shaftCaster = currentRail.transform.root.GetComponentInChildren<ShaftCaster>();
			if (shaftCaster)
				sunShafts.sunTransform = shaftCaster.transform;
		}
		
		// A tightness of t gives forward t and backward 1 - t. For example, 0.4 keeps 0.6 of the
		// old position per 1/60 s.
		if (rail && rail.willSetCameraTightness) {
			springForceForward = springForceForwardCurrent = rail.cameraTightness;
			springForceBackward = springForceBackwardCurrent = 1-rail.cameraTightness;
		} else {
			springForceForward = springForceForwardCurrent = springForceForwardStandard;
			springForceBackward = springForceBackwardCurrent = springForceBackwardStandard;
		}
		
		// The else belongs to the inner if. A rail without useGlobalLight sets the light to 0,
		// while a null rail leaves the light unchanged.
		if (rail)
		if (rail.useGlobalLight) {
			if (rail.fastLightFade)
				GlobalLight.SetValue(rail.targetColor, rail.targetIntensity, 0.1f, rail.blacksOutAmbientLight);
			else
				GlobalLight.SetValue(rail.targetColor, rail.targetIntensity, rail.blacksOutAmbientLight);
		} else {
			GlobalLight.SetValue(0);
		}
	}
	
	public void RefreshRenderPath() {
		cam.renderingPath = currentRenderPath;
	}
	
	/// <summary>
	/// LateUpdate blends the tracking point toward p along fixedPosTransition over duration
	/// seconds.
	/// </summary>
	public void FixToPosition(Vector3 p, float duration) {
		transitionStartTime = Time.time;
		transitionEndTime = transitionStartTime+duration;
		transitionTargetPosition = p;
	}
	
	public void Release() {
		transitionStartTime = float.PositiveInfinity;
	}
}
