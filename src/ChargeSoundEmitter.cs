/*
 * Plays charge sounds for an object, with each group holding receive, maintain and loose sound
 * sets. When the charge changes, each group whose affectedByAttractor flag matches the call path
 * stops its loops. Going neutral, active groups then play their loose sound; otherwise they start
 * a looping coroutine. That coroutine takes an idle pooled source, plays the receive sound unless
 * it is suppressed, and loops the maintain clip, re-applying volume every few fixed steps until
 * its token is disabled; it then fades out and marks the source spent. FixedUpdate derives volume
 * and pitch from magnetic buffer strength, and Update enables loops only near the player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class ChargeMaintainGroup {
	public SoundGroupPolarized receive;
	public SoundGroupPolarized maintain;
	public SoundGroupPolarized loose;
	public bool affectedByAttractor;
	public float volume;
	public float pitch;
	/// <summary>
	/// When set, the next loopChargeEffect for this group skips the receive sound and clears the
	/// flag.
	/// </summary>
	public bool ignoreNextReceive;
	/// <summary>
	/// Only active groups start loops or play loose sounds on charge changes, and only they get
	/// volume and pitch updates in FixedUpdate.
	/// </summary>
	public bool active;
}

[Serializable]
public class ChargeSoundEmitterToken {
	public int group;
	/// <summary>
	/// Set by ShutDownLoops; the coroutine holding this token then leaves its maintain loop and
	/// fades out.
	/// </summary>
	public bool disabled;
}

[Serializable]
[RequireComponent(typeof(MagneticBuffer))]
[RequireComponent(typeof(Attractor))]
public class ChargeSoundEmitter : MonoBehaviour, IAttractorListener {

	public ChargeMaintainGroup[] groups = new ChargeMaintainGroup[0];
	
	Transform localTransform;
	MagneticBuffer _magneticBuffer;
	
	public MagneticBuffer magneticBuffer	{
		get { if (!_magneticBuffer) _magneticBuffer = GetComponent<MagneticBuffer>(); return _magneticBuffer; }
	}
	/// <summary>
	/// Five fixed steps; with a fixedDeltaTime of 0.02 the loops update volume every 0.1 s.
	/// </summary>
	public float chargeSoundDeltaTime { get { return Time.fixedDeltaTime*5;}}
	
	Attractor attractor;
	AudioSourcePool audioSources;
	SceneSounds sceneSounds;
	
	/// <summary>
	/// Every token handed out by GetLoopToken; ShutDownLoops scans it by group.
	/// </summary>
	List<ChargeSoundEmitterToken> loopTokens = new List<ChargeSoundEmitterToken>();
	
	public void Awake () {
		localTransform = transform;
		attractor = GetComponent<Attractor>();
		audioSources = GetComponent<AudioSourcePool>();
	}
	
	public void Start () {
		sceneSounds = transform.root.GetComponent<SceneSounds>();
		attractor.AddListener(this);
	}
	
	public ChargeSoundEmitterToken GetLoopToken(int group) {
		ChargeSoundEmitterToken result = new ChargeSoundEmitterToken();
		result.group = group;
		loopTokens.Add(result);
		return result;
	}
	
	/// <summary>
	/// Volume and pitch are computed right away, so a loop started before the next FixedUpdate
	/// already uses current values.
	/// </summary>
	public void ActivateGroup(int i) {
		groups[i].active = true;
		AdjustVolumeAndPitch(groups[i]);
	}
	
	public void DeactivateGroup(int i) {
		groups[i].active = false;
	}

	/// <summary>
	/// Marks every token of the group, including those whose coroutines have already finished.
	/// </summary>
	public void ShutDownLoops(int group) {
		foreach(ChargeSoundEmitterToken token in loopTokens) {
			if (token.group == group) token.disabled = true;
		}
	}

	/// <summary>
	/// Muting keeps the sources playing at 1% of their target volume rather than stopping them, so
	/// UnPauseLoopingSounds can restore the stored target.
	/// </summary>
	public void PauseLoopingSounds() {
		playingSourcesMuted = true;
		MaintainPlayingSources();
	}
	
	public void UnPauseLoopingSounds() {
		playingSourcesMuted = false;
		MaintainPlayingSources();
	}	
	
	public IEnumerator loopChargeEffect(Charge c, int group) {
		ChargeSoundEmitterToken token = GetLoopToken(group);
		
		// If the pool is busy nothing plays, though the token stays registered.
		if (audioSources.ManagedBusy()) yield break;
		
		ManagedAudioSource managedSource = audioSources.GetManagedIdle();
		AudioSource playingSource = managedSource.audioSource;
		
		// Clears the muted flag for all loops, which takes effect on each one's next volume
		// update.
		playingSourcesMuted = false;
		LoopingAudioSource loopingSource = new LoopingAudioSource { audioSource = playingSource, fromGroup = group };
		playingSources.Add(loopingSource);
		
		if (groups[group].ignoreNextReceive) {
			groups[group].ignoreNextReceive = false;
		}
		else {
			AudioSource receivingSource = audioSources.GetIdle();
			SoundConfig.play(receivingSource, groups[group].receive, c, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
		}
		
		// Each clip comes from the persistent bank if flagged, otherwise from the scene by id,
		// with id 0 meaning no clip; if either polarity is missing, the coroutine ends without
		// looping.
		AudioClip positiveClip = groups[group].maintain.positive_ref.persistentInMemory ?
			SoundConfig.getClipFromPersistentBank(groups[group].maintain.positive_ref.clipLinkPathId) :
			(groups[group].maintain.positive_ref.clipLinkPathId==0 ? null : sceneSounds.GetClip(groups[group].maintain.positive_ref.clipLinkPathId));
		AudioClip negativeClip = groups[group].maintain.negative_ref.persistentInMemory ?
			SoundConfig.getClipFromPersistentBank(groups[group].maintain.negative_ref.clipLinkPathId) :
			(groups[group].maintain.negative_ref.clipLinkPathId==0 ? null : sceneSounds.GetClip(groups[group].maintain.negative_ref.clipLinkPathId));
		
		if (positiveClip && negativeClip) {
			playingSource.loop = true;
			SoundConfig.play(playingSource, groups[group].maintain, c, groups[group].volume, groups[group].pitch, SoundPriority.Loop(localTransform.position), sceneSounds);

			loopingSource.targetVolume = groups[group].volume;			
			yield return new WaitForSeconds(chargeSoundDeltaTime);
			
			// Each pass re-applies the group's current volume, so changes made in FixedUpdate
			// reach the source.
			while (!token.disabled) {
				MaintainPlayingSource(loopingSource, groups[group].volume);
				yield return new WaitForSeconds(chargeSoundDeltaTime);
			}
			
			// The fade multiplies volume by 0.6 per step; starting at 1.0 it takes 19 steps, about
			// 1.9 s at 0.1 s per step.
			float endVolume = groups[group].volume;
			while(endVolume > 0.0001f) {
				MaintainPlayingSource(loopingSource, endVolume);
				yield return new WaitForSeconds(chargeSoundDeltaTime);
				endVolume *= 0.6f;
			}

			playingSource.loop = false;
			playingSource.Stop();
			playingSources.Remove(loopingSource);
			// After one frame the source goes back to the pool, re-enabled because Update may have
			// disabled it while the player was far away.
			yield return null;
			
			managedSource.audioSource.enabled = true;
			managedSource.spent = true;
		}
	}

	List<LoopingAudioSource> playingSources = new List<LoopingAudioSource>();
	bool playingSourcesMuted = false;
	
	void MaintainPlayingSources() {
		foreach(LoopingAudioSource source in playingSources)
			MaintainPlayingSource(source, source.targetVolume);
	}	
	
	/// <summary>
	/// The unmuted value is stored as the target, so unpausing restores it.
	/// </summary>
	void MaintainPlayingSource(LoopingAudioSource ls, float t) {
		ls.targetVolume = t;
		if (playingSourcesMuted) t *= 0.01f;
		SoundConfig.set_pitch_and_volume(ls.audioSource, groups[(int)ls.fromGroup].maintain, t, groups[(int)ls.fromGroup].pitch, SoundPriority.Loop(localTransform.position));		
	}	
	
	[Serializable]
	public class LoopingAudioSource {
		AudioSource _audioSource;
		/// <summary>
		/// The group index is stored as a float and cast back to int when used.
		/// </summary>
		float _fromGroup;
		float _targetVolume;
		public AudioSource audioSource { get { return _audioSource; } set { _audioSource = value; } }
		public float fromGroup { get { return _fromGroup; } set { _fromGroup = value; } }
		public float targetVolume { get { return _targetVolume; } set { _targetVolume = value; } }
	}

	public void OnChargeChange (Charge old_c, Charge new_c) {
		ChargeChange(old_c, new_c, true);
	}
	
	public void ManualChargeChange(Charge old_c, Charge new_c) {
		// The receive sound plays only when the old charge was neutral.
		ManualChargeChange(old_c, new_c, old_c == Charge.Neutral);
	}
	
	public void ManualChargeChange(Charge old_c, Charge new_c, bool playReceiveSound) {
		if (!playReceiveSound) {
			for (int i = 0; i < groups.Length; i++) {
				ChargeMaintainGroup g = groups[i];
				if (!g.affectedByAttractor) g.ignoreNextReceive = true;
			}
		}
		ChargeChange (old_c, new_c, false);
	}
	
	/// <summary>
	/// Only groups whose affectedByAttractor equals the flag react. Going neutral, they play the
	/// loose sound with the old charge; otherwise they start a new loop with the new charge.
	/// </summary>
	private void ChargeChange (Charge old_c, Charge new_c, bool affectedAttractors) {
		if (new_c == Charge.Neutral) {
			for (int i = 0; i < groups.Length; i++) {
				ChargeMaintainGroup g = groups[i];
				if (g.affectedByAttractor == affectedAttractors) {
					ShutDownLoops(i);
					if (g.active) {
						AudioSource destroyingSource = audioSources.GetIdle();
						SoundConfig.play(destroyingSource, g.loose, old_c, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
					}
				}
			}
		}
		else {
			for (int i = 0; i < groups.Length; i++) {
				ChargeMaintainGroup g = groups[i];
				if (g.affectedByAttractor == affectedAttractors) {
					ShutDownLoops(i);
					if (g.active) StartCoroutine(loopChargeEffect(new_c, i));
				}
			}	
		}
	}

	public void OnChargeableChange(bool chargeable) {
	}

	/// <summary>
	/// Handles all groups regardless of their attractor flag, and restarts loops through Loop,
	/// which suppresses the receive sound.
	/// </summary>
	public void OnChargeReset (Charge c) {
		for (int i = 0; i < groups.Length; i++) {
			ChargeMaintainGroup g = groups[i];
			ShutDownLoops(i);
			if (g.active) Loop (c, i);
		}
	}
	
	public int AddChargeSoundTripple(SoundGroupPolarized receive, SoundGroupPolarized maintain, SoundGroupPolarized loose) {
		return AddChargeSoundTripple(receive, maintain, loose, true);
	}
	
	public int AddChargeSoundTripple(SoundGroupPolarized receive, SoundGroupPolarized maintain, SoundGroupPolarized loose, bool useAttractor) {
		ChargeMaintainGroup group = new ChargeMaintainGroup();
		group.receive= receive;
		group.maintain = maintain;
		group.loose = loose;
		group.affectedByAttractor = useAttractor;
		// The returned index is the new group's position, usable with ActivateGroup; the group
		// starts inactive with zero volume and pitch.
		int result = groups.Length;
		groups = (ChargeMaintainGroup[])RuntimeServices.AddArrays(typeof(ChargeMaintainGroup), groups, new ChargeMaintainGroup[] {group});
		return result;
	}
	
	private void Loop(Charge initial, int group) {
		groups[group].ignoreNextReceive = true;
		ShutDownLoops(group);
		
		// Coroutines cannot start on an inactive object, so the loop is skipped then.
		if (gameObject.activeInHierarchy) StartCoroutine (loopChargeEffect(initial, group));
	}
	
	public void FixedUpdate () {
		foreach(ChargeMaintainGroup g in groups) {
			if (g.active) AdjustVolumeAndPitch(g);
		}
	}
	
	public void Update() {
		if (Player.player && playingSources.Count > 0) {
			// activation of remote sounds nearby
			
			bool enabled = playingSources[0].audioSource.enabled;
			// The squared distance is compared with 25 squared, so loops play only within 25 units
			// of the player; the first source's state stands for all of them.
			bool shouldEnable = (Player.player.transform.position - localTransform.position).sqrMagnitude < 25*25;
			if (shouldEnable != enabled) {
				foreach(LoopingAudioSource source in playingSources)
					source.audioSource.enabled = shouldEnable;
			}
		}
	}
	
	public void AdjustVolumeAndPitch(ChargeMaintainGroup g) {
		if (g.affectedByAttractor) {
			// Strength is clamped to 0..1 and mapped to a volume of 0.66..0.99, so 0.5 gives
			// 0.825. Pitch is 2^(1-2s), using the unclamped strength: s=0 gives 2, 0.5 gives 1 and
			// 1 gives 0.5, kept above zero by the clamp.
			g.volume = Mathf.Clamp01(magneticBuffer.Strength())*0.33f + 0.66f;
			g.pitch = Mathf.Clamp((float)System.Math.Pow(2.0, 1-magneticBuffer.Strength()*2.0f), 0.00000001f, 9999.0f);
		}
		else {
			g.volume = 1.0f;
			g.pitch = 1.0f;
		}
	}
}
