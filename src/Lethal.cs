/*
 * Base for hazards. Awake resolves the Types that subclasses check colliders against and retains
 * the frequent-sound config, which OnDestroy releases. Kill applies death, plays an optional sound
 * and notifies listeners. Subclasses call base.Awake, assign sceneSounds themselves and may
 * override GetAudioSource to place the sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public partial class Lethal : MonoBehaviour
{
	public System.Collections.Generic.List<LethalListener> listeners;

	public System.Collections.Generic.List<string> triggingTypes;

	public LethalSound sound;

	public bool usesAudioSources;

	public CauseOfDeath customCauseOfDeath;

	protected ObjectFrequentSounds localSoundConfig;

	protected SceneSounds sceneSounds;

	protected AudioSourcePool _audioSources;

	protected Type[] _triggingTypes;

	/// <summary>
	/// Finds an AudioSourcePool on this GameObject, or adds one if none exists, and caches it.
	/// </summary>
	public AudioSourcePool audioSources
	{
		get
		{
			if (!_audioSources)
			{
				_audioSources = (AudioSourcePool)((Component)this).GetComponent<AudioSourcePool>();
			}
			if (!_audioSources)
			{
				((Component)this).gameObject.AddComponent<AudioSourcePool>();
				_audioSources = (AudioSourcePool)((Component)this).GetComponent<AudioSourcePool>();
			}
			return _audioSources;
		}
	}

	public Lethal()
	{
		listeners = new System.Collections.Generic.List<LethalListener>();
		triggingTypes = new System.Collections.Generic.List<string>();
		usesAudioSources = true;
		customCauseOfDeath = CauseOfDeath.KillZone;
	}

	public virtual void Awake()
	{
		localSoundConfig = SoundConfig.config.otherFrequent;
		// This Retain is balanced by the Release in OnDestroy.
		localSoundConfig.Retain();
		// Filled by enumerating TriggingTypeGenerator over this component. Subclasses loop over
		// this array in their collision handlers.
		_triggingTypes = (Type[])Builtins.array(typeof(Type), new TriggingTypeGenerator(this));
	}

	public void Kill(Component component)
	{
		// An IVulnerable decides for itself: Die returning false means it survived and nothing
		// more happens. Any other component has its whole GameObject destroyed and counts as
		// killed.
		bool survived = false;
		if (component is IVulnerable)
		{
			IVulnerable vulnerable = component as IVulnerable;
			survived = !vulnerable.Die(customCauseOfDeath);
		}
		else
		{
			UnityEngine.Object.Destroy(component.gameObject);
		}
		if (!survived)
		{
			if (usesAudioSources)
			{
				// Only Electricity and Fire have kill sounds.
				if (sound == LethalSound.Electricity)
				{
					SoundConfig.play(GetAudioSource(), localSoundConfig.trapLaserZap, SoundPriority.PlayerPriority, sceneSounds);
				}
				else if (sound == LethalSound.Fire)
				{
					SoundConfig.play(GetAudioSource(), localSoundConfig.fireKill, SoundPriority.PlayerPriority, sceneSounds);
				}
			}
			foreach (LethalListener listener in listeners)
			{
				// Each coroutine runs on its listener, so its lifetime follows the listener rather
				// than this hazard.
				listener.StartCoroutine(listener.OnKill(component.gameObject));
			}
		}
	}

	public void OnDestroy()
	{
		localSoundConfig.Release();
	}

	public virtual AudioSource GetAudioSource()
	{
		return this.audioSources.GetIdle();
	}

	[Serializable]
	internal sealed partial class TriggingTypeGenerator : GenericGenerator<Type>
	{
		internal Lethal lethal;

		public TriggingTypeGenerator(Lethal owner)
		{
			lethal = owner;
		}

		public override IEnumerator<Type> GetEnumerator()
		{
			return new Enumerator(lethal);
		}
	}
}
