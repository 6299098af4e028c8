/*
 * Runs the scripted transition after the orb boss fight, entirely on timed callbacks and two fade
 * flags polled in Update. Play shakes the camera, fades to black, destroys the current scene and
 * loads the next scenes additively; when that fade-in ends, SceneChangeComplete plays the rubble,
 * sound and actor sequence and then fades out again. The sequenceActive flag tells Update which of
 * the two fade cycles it is in: false for the first, true for the second. The second cycle
 * restores the player's renderers, triggers the boss barriers and finally destroys the fade screen
 * and this object.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;
using System;
using System.Collections.Generic;
[System.Serializable]
public class OlegOrbSequence : MonoBehaviour {
	[System.NonSerialized]
	public static OlegOrbSequence controller;
	public ParticleSystem hitBottomParticles;
	public float fadeSpeed = 2f;
	public Renderer fadeScreen;
	public Transform targetPlayerPoint;
	public ActorManager olegActorManager;
	public exSpriteAnimation rubble;
	public exSpriteAnimation smoke;
	public Collider fakeFloor;
	
	public float lengthOfOlegSequence;
	public float waitTimeAtBlack = 2f;
	public Transform playerDeadObject;
	public GameObject orbSpecificVisuals;
	public AudioSourcePool audioSources;
	private OrbSounds localSoundConfig;
	private SceneSounds sceneSounds;

	private GameObject originalScene;
	private bool fadeToBlack = false, fadeFromBlack = false;
	private bool sequenceActive = false;
	
	public void Awake()
	{
		// Sets the static controller; OnDestroy clears it only if it still points here, so a newer
		// instance is not cleared.
		localSoundConfig = SoundConfig.config.orb;
		controller = this;
	}
	
	public void OnDestroy()
	{
		if (controller == this)
		{controller = null;}
	}

	public void Start()
	{
		sceneSounds = this.transform.root.GetComponent<SceneSounds>();
	}
	
	CameraRail _rail1, _rail2;
	public void Play(CameraRail rail1, CameraRail rail2)
	{
		_rail1 = rail1;
		_rail2 = rail2;
		
		//start the quake
		hitBottomParticles.Play();
		Player.player.transform.position = targetPlayerPoint.position;
		
		CameraController.controller.cam.animation.Play("QuakeExtreme");
		// After one second the suit is cancelled and the scene swap begins.
		Delay(1, new ActionCallable(() =>
		{
			Player.player.OnSuitCancel();//removes player visuals from the space suit
			
			originalScene = this.transform.parent.gameObject;
			// Detaching from the old scene root keeps this object, and its pending coroutines,
			// alive when that root is destroyed below.
			this.transform.parent = null;
			
			//fade the scene
			fadeToBlack = true;
			// Parenting the fade screen to the camera keeps it in view and out of the scene being
			// destroyed.
			fadeScreen.transform.parent = CameraController.controller.cam.transform;
		
			Delay(0.5f, new ActionCallable(() => 
			{
				//unload the scene
				Scene currentScene = originalScene.GetComponent<Scene>();
				Scene.allScenes.Remove(currentScene);
				GameObject.Destroy(originalScene);
		
				//position the player in the new scene
				Vector3 trackPosition = Player.player.CameraTrackingPosition();
				Vector3 targetPosition = new Vector3(trackPosition.x, trackPosition.y, CameraController.controller.transform.position.z);
				CameraController.controller.FixToPosition(targetPosition, 2f);
				Scene.preorderedScene = "007TrialRun";
				
				// LoadSceneAndSetup contains no yield, so calling it runs its body at once; the
				// returned value is not used.
				LoadSceneAndSetup();
			}));
		}));
	}
	
	public void Update()
	{
		if (fadeToBlack)
		{
			// With fadeSpeed 2, alpha rises from 0 to 1 in about 0.5 s; the fade back in runs
			// three times faster, taking about 0.17 s.
			float newVal = fadeScreen.material.color.a + Time.deltaTime * fadeSpeed;
		
			Color col = fadeScreen.material.color;
			col.a = newVal;
			fadeScreen.material.color = col;
			
			// Alpha is not clamped, so it may overshoot 1 by one frame's step before the flag is
			// cleared.
			if (fadeScreen.material.color.a >= 1)
			{
				fadeToBlack = false;
				// False means the first blackout: rails are left, the player is hidden and the
				// defeat is saved. True means the final blackout after the actors play.
				if(sequenceActive)
				{
					Delay(waitTimeAtBlack, new ActionCallable(() => 
					{
						fadeFromBlack = true;
						SetPlayerMeshes(true);
						orbSpecificVisuals.SetActive(false);
						RefreshBossBarriers();
					}));
				}
				else
				{
					FadeComplete();
					SavedGame.SaveBossDefeat(Boss.GuerickesOrb);
				}
			}
		}
		
		if (fadeFromBlack)
		{
			float newVal = fadeScreen.material.color.a - Time.deltaTime * fadeSpeed * 3f;
		
			Color col = fadeScreen.material.color;
			col.a = newVal;
			fadeScreen.material.color = col;
			
			if (fadeScreen.material.color.a <= 0)
			{
				fadeFromBlack = false;
				// In the final cycle, input is released and the fade screen and this object are
				// removed. Otherwise the scene swap has just finished, so the collapse sequence
				// starts.
				if(sequenceActive)
				{
					PlayerInputController.controller.Unblock();
					Destroy(fadeScreen.gameObject);
					Destroy(gameObject);
				}
				else
				{SceneChangeComplete();}
			}	
		}
	}
	
	public void FadeComplete()
	{
		CameraController.LeaveRail(_rail1);
		CameraController.LeaveRail(_rail2);
		SetPlayerMeshes(false);
	}
	
	public void SceneChangeComplete()
	{
		//Play all the things!
		CameraController.controller.cam.animation.Play("QuakeExtreme");
		// Starts the quake clip 30% of the way through instead of at its beginning.
		CameraController.controller.cam.animation["QuakeExtreme"].normalizedTime = 0.3f;
		Delay(0.5f, new ActionCallable(() => 
		{
		CameraController.controller.Release();
        rubble.PlayDefault(); // This is mostly done to set the initial state of the animation, so that it's always OK to disable it.
		smoke.PlayDefault();
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.finalSmashIntoTower, SoundPriority.Default, sceneSounds);
		Delay(6, new ActionCallable(() => 
		{
			olegActorManager.PlayAll();
			Delay(lengthOfOlegSequence, new ActionCallable(() => {
				// Slows the final fade to a third: with fadeSpeed 2 it takes 1.5 s to reach black,
				// and the fade back takes 0.5 s.
				fadeSpeed /= 3f;
				var pPos = playerDeadObject.position;
				// Keeps only x and y from the dead-player marker, so the player's z becomes 0.
				Player.player.transform.position = new Vector3(pPos.x, pPos.y);
				fadeToBlack = true;
				sequenceActive = true;
			}));
		}));
		}));
	}
	

	public IEnumerator LoadSceneAndSetup()
	{
		// Both scenes are added on top of what is loaded; the fake floor stays enabled for half a
		// second before it is disabled.
		Application.LoadLevelAdditive("007TrialRun");
		
		Application.LoadLevelAdditive("911Tower");
		Delay(0.5f, new ActionCallable(() => 
		{
			fakeFloor.enabled = false;
			fadeFromBlack = true;
			GameObject rubble = GameObject.Find("OrbRubblePersistent");
			// Hides the rubble object so that it does not appear in the newly loaded scene.
			if (rubble) rubble.SetActive(false);
			else Debug.LogWarning("Unable to find OrbRubblePersistent in scene 007TrialRun. Did saving fail?");
		}));
		return null;
	}
	
	public void SetPlayerMeshes(bool state)
	{
		if(state)
		{
			// Restoring runs only after the second blackout. It places the player at the first
			// checkpoint of the scene object named 007TrialRun, which must have at least one
			// checkpoint.
			MenuPrefabLoader.loader.menuBlocked = false;
			Player.player.UnBlockMovement();
			foreach (Scene s in Scene.allScenes)
			{
				if(s.gameObject.name == "007TrialRun")
				{
					Player.player.checkpoint = s.checkpoints[0];
					s.checkpoints[0].OnPlayerForceEnter(Player.player);
				}
			}
			foreach (Renderer r in deactivatedPlayerRenderers)
			{
				r.enabled = true;
			}
		}
		else
		{
			MenuPrefabLoader.loader.menuBlocked = true;
			Player.player.BlockMovement();
			GameObject playerObj = Player.player.gameObject;
			MeshRenderer[] rends = playerObj.gameObject.transform.GetComponentsInChildren<MeshRenderer>();
			// Only renderers that were enabled are recorded, so restoring does not turn on ones
			// that were already hidden.
			deactivatedPlayerRenderers = new Boo.Lang.List<Renderer>();
			for(uint i = 0; i < rends.Length; ++i)
			{
				if(rends[i].enabled)
				{
					deactivatedPlayerRenderers.Add(rends[i]);
				}
				rends[i].enabled = false;
			}
		}
	}
	
	private Boo.Lang.List<Renderer> deactivatedPlayerRenderers;
	
	public void RefreshBossBarriers()
	{
		GameObject barrierActivator = GameObject.Find("bossBarrierActivator");
		// Expects an object named bossBarrierActivator carrying a PBTrigger to exist in the loaded
		// scenes.
		PBTrigger ptrigger = barrierActivator.GetComponent<PBTrigger>();
		ptrigger.PushButton();
	}
	
	public void Delay(float delay, ICallable f)
	{
		// Coroutines run on this component, so pending callbacks stop if this object is destroyed
		// or disabled.
		StartCoroutine(Waiter(delay, f));
	}
		
	public IEnumerator Waiter(float delay, ICallable f)
	{
		// WaitForSeconds uses scaled time, so every delay in the sequence stretches or pauses with
		// Time.timeScale.
		yield return new WaitForSeconds(delay);
		f.Call(new object[0]);
	}

	/// <summary>
	/// Adapts a parameterless Action to the Boo ICallable used by Delay; the arguments are ignored
	/// and the result is null.
	/// </summary>
	private class ActionCallable : ICallable
	{
		private readonly Action action;

		public ActionCallable(Action action)
		{
			this.action = action;
		}

		public object Call(object[] args)
		{
			action();
			return null;
		}
	}
}
