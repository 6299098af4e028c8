/*
 * Implements a pushable button driven by a physical key. SpringButtonKey maps its height onto the
 * main clip through SetAnimationProgress, and SpringButtonLimit calls Trig or Reload when the key
 * hits it. Trig fires PushButton while ready; a locking button is then pinned down, and may be
 * saved, hidden or ghosted. Release runs the lock backwards. SetUsed sets a state instantly, and
 * Start, OnEnable and OnSceneEnter use it or InitializeAnimations to restore state.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class SpringButton : PBTrigger , ISceneBehaviour {
	/**
	 * Knappen låses i nedtryckt läge när den trigs.
	 */
	public bool locking = false;

	/**
	 * Det låsta läget sparas i savegamen med 'saveKey'.
	 */
	public bool useSaving = false;

	/** Startar låst */
	public bool startsPushed = false;

	/** Döljs efter *trig* */
	public bool willHide = false;

	/** Kollisionsmodellerna blir triggers efter *trig* */
	public bool willBecomeGhost = false;

	/** Antal sekunder innan objektet döljs eller ghostas efter *trig* */
	public float waitBeforeHide = 0.0f;

	public Barrier saveKey;

	/**
	 * Det finns två (2) sätt att dölja objektet: Antingen med 'willHide' eller genom att
	 * anropa metoden 'Hide'.
	 */
	public bool hidManually;

	/// <summary>
	/// Retained in Awake and released in OnDestroy; the two calls must stay paired.
	/// </summary>
	SpringButtonSounds localSoundConfig;
	SceneSounds sceneSounds;
	AudioSourcePool audioSources;
	PlayerSensitiveArea playerSensitiveArea;
	/// <summary>
	/// Only the colliders that were solid at Awake; CollidersAreTriggers toggles exactly these.
	/// </summary>
	List<BoxCollider> ghostableTriggers;

	/**
	 * När objektet laddas om anropas 'OnPushButton' på alla komponenter i det kopplade
	 * objektet som implementerar interfacet 'IPBListener'
	 */
	public GameObject reloadPBTarget;
	List<IPBListener> reloadListeners;

	/// <summary>
	/// Gates PushButton. Trig clears it; Reload, InitializeAnimations, DelayedReleaseAnimation and
	/// SetUsed(false) set it again.
	/// </summary>
	protected bool ready = true;

	SpringButtonKey _key;

	string lockingAnimationName = "SpringButtonPersistentLock";
	string hidingAnimationName = "SpringButtonPersistentHide";

	bool hidden;


	public SpringButton() : base(){
		reloadListeners = new List<IPBListener> ();
	}


	public override void Awake ()
	{
		base.Awake ();

		localSoundConfig = SoundConfig.config.springButton;
		localSoundConfig.Retain();
		audioSources = GetComponent<AudioSourcePool>();
		if(!audioSources) audioSources = gameObject.AddComponent<AudioSourcePool>();
		playerSensitiveArea = GetComponentInChildren<PlayerSensitiveArea>();
		
		ghostableTriggers = new List<BoxCollider>();
		foreach (BoxCollider box in GetComponentsInChildren<BoxCollider>())
			if (!box.isTrigger) ghostableTriggers.Add(box);

		if (reloadPBTarget) {
			foreach (MonoBehaviour behaviour in reloadPBTarget.GetComponents<MonoBehaviour>())
				if (behaviour is IPBListener)
					reloadListeners.Add(behaviour as IPBListener);
		}
	}

	public void OnDestroy()
	{
		localSoundConfig.Release ();
	}


	/// <summary>
	/// PushButton runs before ready is cleared, and ready is cleared for non-locking buttons too.
	/// Example: a limit in trig mode calls Trig, and a second hit does nothing until a limit in
	/// recharge mode calls Reload.
	/// </summary>
	public void Trig () {
			if (ready)
				PushButton ();

			if (locking && ready) { 
				// Snap the main clip to its end so the button looks fully pressed before the
				// locking animation starts.
				animation [animation.clip.name].normalizedTime = 1;
				animation.Sample ();
				SoundConfig.play (audioSources.GetIdle (), localSoundConfig.activateButton, SoundPriority.NearbyObject (transform.position), sceneSounds);
				animation.Play (lockingAnimationName);
				animation [lockingAnimationName].speed = 1;
				if (_key) _key.Lock ();
				if (useSaving) SavedGame.SaveBarrierOpen (saveKey);
				if (willHide) Hide ();
				if (willBecomeGhost) Ghost ();
			}

			ready = false;
	}

	/**
	 * Dölj objektet utan att det ska hända något i världen.
	 */
	public void Hide () {
		// Marks the hide so Reset and DelayedReleaseAnimation treat the button as hidden even when
		// willHide is off.
		hidManually = true;
		StartCoroutine(WaitAndHide()); 
	}

	/**
	 * Dölj efter tiden
	 */
	public IEnumerator WaitAndHide ()
	{
		yield return new WaitForSeconds (waitBeforeHide);
		animation.Play (hidingAnimationName);
		animation [hidingAnimationName].speed = 1;
		yield return new WaitForSeconds(animation[hidingAnimationName].length);
		yield return null;

		SetUsed (true); // dölj
		hidden = true;
	}
	

	/**
	 * Kom fram igen om objektet trigats med 'locking' och sen ska göra det igen
	 */
	public IEnumerator Unhide () {
		
		if (hidden) {
			hidden = false;
			animation [hidingAnimationName].normalizedTime = 1;
		}
		
		animation [hidingAnimationName].speed = -1;
		animation.Play (hidingAnimationName);
		// At speed -1 the current time is about how long it takes to run back to the start.
		yield return new WaitForSeconds(animation[hidingAnimationName].time);
		yield return null;
	}

	
	/**
	 * Ghostar modellen efter väntetiden
	 */
	public void Ghost () {
		StartCoroutine(WaitAndGhost());
	}
	
	/// <summary>
	/// Keeps the colliders as triggers while the sensitive area reports a player inside, so the
	/// solid shape never closes around the player. Without an area, it restores them at once.
	/// </summary>
	public IEnumerator UnGhostWhenReady() {
		if (playerSensitiveArea)
			while (playerSensitiveArea.player != null) yield return null;
		CollidersAreTriggers(false);
	}

	public IEnumerator WaitAndGhost ()
	{
		yield return new WaitForSeconds (waitBeforeHide);
		CollidersAreTriggers(true);
	}


	public void CollidersAreTriggers(bool isTrigger) {
		foreach (var col in ghostableTriggers)
			col.isTrigger = isTrigger;
	}
	
	/// <summary>
	/// Re-arms the button and calls OnPushButton on each listener found on reloadPBTarget in Awake.
	/// </summary>
	public void Reload () {
		ready = true;
		foreach (IPBListener listener in reloadListeners)
			if (listener != null)
				listener.OnPushButton();
	}

	/**
	 * Används av fjädern
	 */
	public void SetAnimationProgress(float t) {
		// Example: a key a quarter of the way from reloadPosition to trigPosition gives 0.25.
		// Values outside that range clamp to 0 or 1.
		animation [animation.clip.name].normalizedTime = Mathf.Clamp01(t);
	}

	/// <summary>
	/// A locking button takes its state from the save through a callback, or starts down if
	/// startsPushed. A locking button with neither option keeps the state that OnEnable set.
	/// </summary>
	public void Start() {
		sceneSounds = transform.root.GetComponent<SceneSounds> ();

		if(locking) {
			if (useSaving) {
				CheckSave(delegate(bool down) {
	            	SetUsed(down);
				});
			} else if (startsPushed) {
				SetUsed (true);
			}
		}
		else InitializeAnimations();
	}

	public void OnEnable() {
		InitializeAnimations();
	}		

	public void InitializeAnimations() {
		animation.Play ();
		animation [animation.clip.name].normalizedTime = 0;
		animation [animation.clip.name].speed = 0;
		ready = true;
	}

	public void OnSceneInit ()
	{
	}


	public void OnSceneEnter ()
	{
		// Resets only the locking buttons whose state does not come from the save, or that start
		// pushed.
		if (locking) {
			// if it should be locked when scene starts ...
			if (!useSaving || startsPushed) {
				Reset();
			}
		}
	}

	public void Reset() {
		// Stopping coroutines first keeps a pending hide, ghost or release from overwriting the
		// state set next.
		StopAllCoroutines();
		SetUsed (startsPushed, willHide || hidManually);
	}

	public void OnSceneExit ()
	{
	}




	public void Release () {
		StartCoroutine (DelayedReleaseAnimation ());
	}

	/** Starta unhidingsrörelsen. */
	public void StartUnhide() {
			StartCoroutine(Unhide());
	}

	/// <summary>
	/// Runs the inner coroutines inline with MoveNext so each one finishes first. The order is:
	/// unhide, run the locking animation backwards, wait until the player leaves before making
	/// colliders solid, release the key, re-arm.
	/// </summary>
	public IEnumerator DelayedReleaseAnimation() {
		if (willHide || hidManually) {
			IEnumerator unhiding = Unhide();
			while (unhiding.MoveNext()) yield return unhiding.Current;
		}
		animation [lockingAnimationName].speed = -1;
		animation [lockingAnimationName].normalizedTime = 1;
		animation.Play(lockingAnimationName);
		yield return new WaitForSeconds(animation[lockingAnimationName].length);
		yield return null;

		if (willBecomeGhost) {
			IEnumerator unghosting = UnGhostWhenReady();
			while (unghosting.MoveNext()) yield return unghosting.Current;
		}
		if (_key) _key.Release ();
		ready = true;
		animation.Play(animation.clip.name);
	}

	/**
	 * Sätter knappens initialtillstånd
	 */
	public void SetUsed(bool down) {
		SetUsed (down, false);
	}

	/// <summary>
	/// Each animation is played, pinned to its first or last frame, frozen at speed 0 and sampled,
	/// so the pose applies at once. Going down locks the key and applies ghosting. Going up resets
	/// the key and sets ready, and leaves ghosting as it is.
	/// </summary>
	public void SetUsed(bool down, bool forceHide) {
		animation.Play (lockingAnimationName); 
		if (down) {
			animation [lockingAnimationName].normalizedTime = 1;
			if (_key) _key.Lock ();
		}
		else { 
			animation [lockingAnimationName].normalizedTime = 0;
			if (_key) _key.Reset ();
		}

		animation [lockingAnimationName].speed = 0; // freeze it
		animation.Sample();

		// ghostas
		if (willBecomeGhost) { if (down) CollidersAreTriggers(true); }
		if (willHide || forceHide) {
			animation.Play (hidingAnimationName);
			if (down) { animation [hidingAnimationName].normalizedTime = 1; hidden = true; }
			else { animation [hidingAnimationName].normalizedTime = 0; hidden = false; }
			animation [hidingAnimationName].speed = 0;
			animation.Sample();
		}

		animation.Play (animation.clip.name);
		if (down) animation [animation.clip.name].normalizedTime = 1;
		else {
			animation [animation.clip.name].normalizedTime = 0;
			ready = true;
		}
		animation [animation.clip.name].speed = 0;
		animation.Sample ();
	}

	public void CheckSave(Action<bool> f) {
		SavedGame.Load (delegate(SavedGameState s) {
			if (locking) {
				// Example: if saveKey's bit is among openBarriers, the button is restored down;
				// otherwise it is restored up.
				bool down = (s.openBarriers & saveKey) != 0;
				f(down);
			}
		});
	}

	public SpringButtonKey key {
		get { return _key; }
		set { _key = value; }
	}

}
