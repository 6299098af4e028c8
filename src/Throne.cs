/*
 * Drives the throne sprite in the king fight. ResetFight idles it with random blinks. StartFight
 * begins stage one, plays the notice animation, starts the music and launches the crown, after
 * which the throne turns to look toward it. When the crown dies, the throne teleports out and
 * hands over to the king, and stages two and three teleport it back and relaunch. Timed steps run
 * as coroutines via Delay, so StopAllCoroutines cancels every pending one.
 */
using UnityEngine;
using System.Collections;
	
[System.Serializable]
public class Throne : KingBossElement {
	
	public Crown crown;
	public King king;
	
	public exSpriteAnimation sprite;
	
	private enum LookDirection { Left, Mid, Right }
	
	private KingSounds localSoundConfig;
	private SceneSounds sceneSounds;
	private AudioSourcePool audioSources;
	
	private int stage;
	private bool controllingCrown;
	private LookDirection lookDirection;
	
	private sealed class ActionCallable : Boo.Lang.ICallable {
		private readonly System.Action action;
		
		public ActionCallable (System.Action action) {
			this.action = action;
		}
		
		public object Call (object[] args) {
			action ();
			return null;
		}
	}
	
	public void Awake () {
		audioSources = GetComponent<AudioSourcePool>();
		localSoundConfig = SoundConfig.config.king;
	}
	
	public void Start () {
		sceneSounds = transform.root.GetComponent<SceneSounds>();
	}
	
	public override void ResetFight () {
		sprite.Play ("PreFightBlink");
		stage = 1;
		
		StopAllCoroutines ();
		
		controllingCrown = false;
		lookDirection = LookDirection.Mid;
		
		StartCoroutine (BlinkLoop ());
	}
	
	/// <summary>
	/// Each run waits 0 to 4 seconds, blinks, then starts a fresh copy of itself, so blinking
	/// continues until coroutines are stopped.
	/// </summary>
	public IEnumerator BlinkLoop () {
		yield return new WaitForSeconds(4 * Random.value);
		
		sprite.Play ("PreFightBlink");

		StartCoroutine (BlinkLoop ());
	}

	public override void StartFight () {
		StopAllCoroutines ();
		
		KingBossFightManager.manager.StartStageOne ();
		
		crown.NoticePlayer ();
		sprite.Play ("NoticePlayer");
		Delay (sprite.GetAnimation("NoticePlayer").length, new ActionCallable(() => { 
			KingBossFightManager.manager.StartMusic ();
			
			LaunchCrown ();
		}));
	}
	
	public void LaunchCrown () {
		SoundConfig.play (audioSources.GetIdle (), localSoundConfig.crownLiftOff, SoundPriority.NearbyObject (transform.position), sceneSounds);
		
		sprite.Play ("SendCrown");
		// The two delays run independently: the crown appears after 0.2 seconds, while look
		// tracking starts only when SendCrown ends.
		Delay(sprite.GetAnimation("SendCrown").length, new ActionCallable(() => { controllingCrown = true; }));
		
		Delay(0.2f, new ActionCallable(() => {
			crown.gameObject.SetActive(true);
			crown.MoveIn ();
		}));
		
	}
	
	public void FixedUpdate () {
		if (controllingCrown) {
			// Only horizontal distance counts, and animations play only when the direction
			// changes, so they aren't restarted each step. E.g. crown at x 5, throne at 3:
			// distance 2, LookRight; at exactly 1, neither branch runs.
			var dist = Mathf.Abs(crown.transform.position.x - transform.position.x);
		
			if (dist < 1 && lookDirection != LookDirection.Mid) {
				lookDirection = LookDirection.Mid;
				sprite.Play ("LookForward");
			
			} else if (dist > 1) {
			
				if (crown.transform.position.x > transform.position.x && lookDirection != LookDirection.Right) {
					lookDirection = LookDirection.Right;
					sprite.Play ("LookRight");
				
				} else if (crown.transform.position.x < transform.position.x && lookDirection != LookDirection.Left) {
					lookDirection = LookDirection.Left;
					sprite.Play ("LookLeft");
				}
			}
		}
	}

	public override void CrownDead () {
		KingBossFightManager.manager.SpinnersOff ();
		
		stage += 1;
		controllingCrown = false;
		
		sprite.Play ("TeleportOut");
		// The extra 0.1 seconds holds the handover until after TeleportOut finishes.
		Delay (sprite.GetAnimation("TeleportOut").length + 0.1f, new ActionCallable(() => {
			crown.TeleportWithKing ();
			king.TeleportIn ();
			
			BlankThrone ();
		}));
	}
	
	/// <summary>
	/// Stages two and three differ only in the spinner call.
	/// </summary>
	public override void StartStageTwo () {
		KingBossFightManager.manager.SpinnersOn ();
		crown.KingIsBack ();
		
		sprite.Play ("TeleportIn");
		Delay (sprite.GetAnimation("TeleportIn").length + 0.1f, new ActionCallable(() => {
			LaunchCrown ();
		}));
	}
	
	public override void StartStageThree () {
		KingBossFightManager.manager.SpinnersDoubleSpeed ();
		crown.KingIsBack ();
		
		sprite.Play ("TeleportIn");
		Delay (sprite.GetAnimation("TeleportIn").length + 0.1f, new ActionCallable(() => {
			LaunchCrown ();
		}));
	}
	
	public void Delay (float waitFor, Boo.Lang.ICallable f) {
		StartCoroutine (Waiter(waitFor, f));
	}
	
	public IEnumerator Waiter (float waitFor, Boo.Lang.ICallable f) {
		yield return new WaitForSeconds (waitFor);
		f.Call (new object[0]);
	}
	
	public void BlankThrone () {
		sprite.Play ("ThroneBlank");
	}

}
