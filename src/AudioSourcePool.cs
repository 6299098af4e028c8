/*
 * Hands out audio sources from three groups on one component: a round-robin pool reused once a
 * source stops, a managed pool whose entries carry spent and destroyed flags, and exclusive
 * sources kept apart from both. Each request first takes a source from the unused list filled on
 * enable and only then creates one. New sources are configured from an AudioSource found on this
 * object at Awake. Unless cleaning is manual, Start polls a playing bitmask every half second and
 * destroys idle sources when it has not changed. It can also drive pan levels from the distance to
 * the mic.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ManagedAudioSource {
	public AudioSource audioSource;
	public bool spent;
	public bool destroyed;
	public ManagedAudioSource (AudioSource s) {
		audioSource = s;
	}
}

[System.Serializable]
public class AudioSourceData {
	protected System.Enum _rolloffMode;
	public System.Enum rolloffMode {
		get { return _rolloffMode; }
		set { _rolloffMode = value; }
	}
	protected float _panLevel;
	public float panLevel {
		get { return _panLevel; }
		set { _panLevel = value; }
	}
	protected float _spread;
	public float spread {
		get { return _spread; }
		set { _spread = value; }
	}
	protected float _dopplerLevel;
	public float dopplerLevel {
		get { return _dopplerLevel; }
		set { _dopplerLevel = value; }
	}
	protected int _priority;
	public int priority {
		get { return _priority; }
		set { _priority = value; }
	}
	protected bool _bypassEffects;
	public bool bypassEffects {
		get { return _bypassEffects; }
		set { _bypassEffects = value; }
	}
	protected float _minDistance;
	public float minDistance {
		get { return _minDistance; }
		set { _minDistance = value; }
	}
	protected float _maxDistance;
	public float maxDistance {
		get { return _maxDistance; }
		set { _maxDistance = value; }
	}
	protected bool _ignoreListenerVolume;
	public bool ignoreListenerVolume {
		get { return _ignoreListenerVolume; }
		set { _ignoreListenerVolume = value; }
	}
}


[System.Serializable]
public partial class AudioSourcePool : MonoBehaviour {
	public AudioSource[] pool = new AudioSource[0];
	protected int currentSource;
	public ManagedAudioSource[] managedPool = new ManagedAudioSource[0];
	protected int currentManagedSource;
	public int busyThreshold = 7;
	public bool createGameObjects;
	public bool ignoreListenerVolume;
	public GameObject gameObjectPrefab;
	public IAudioSourcePoolListener[] listeners = new IAudioSourcePoolListener[0];
	public bool manualCleaning;
	public bool controlPanLevels;
	public AnimationCurve panLevel;
	[System.NonSerialized]
	public bool bypassEffectsInBuilds;
	Transform localTransform;
	Transform micTransform;
	/// <summary>
	/// Uses only x and y, so z is ignored; the squared planar distance goes to Math.Frsqrte.
	/// </summary>
	float micDistance {
		get {
			var x = localTransform.position.x-micTransform.position.x;
			var y = localTransform.position.y-micTransform.position.y;
			return Math.Frsqrte(x*x + y*y);
		}
	}
	protected AudioSourceData exampleAudioSourceData;

	static T[] Append<T> (T[] first, T[] second) {
		var result = new T[first.Length + second.Length];
		first.CopyTo(result, 0);
		second.CopyTo(result, first.Length);
		return result;
	}
	/// <summary>
	/// With start 1 the first element is dropped; with start equal to the length the result is
	/// empty.
	/// </summary>
	static T[] RangeFrom<T> (T[] source, int start) {
		var result = new T[source.Length - start];
		System.Array.Copy(source, start, result, 0, result.Length);
		return result;
	}

	public void Awake () {
		localTransform = transform;
		var src = GetComponent<AudioSource>();
		if (src)
			exampleAudioSourceData = new AudioSourceData { rolloffMode = src.rolloffMode, panLevel = src.panLevel, spread = src.spread, dopplerLevel = src.dopplerLevel, priority = src.priority, bypassEffects = src.bypassEffects, minDistance = src.minDistance, maxDistance = src.maxDistance, ignoreListenerVolume = src.ignoreListenerVolume };
	}
	protected AudioSource[] exclusiveAudioSources = new AudioSource[0];
	protected AudioSource[] unusedAudioSources = new AudioSource[0];
	public void OnEnable () {
		// Refills the unused list from InitialSources on every enable, then stops those and all
		// exclusive sources.
		unusedAudioSources = new List<AudioSource>(new InitialSources(this)).ToArray();
		initialized = true;
		foreach (AudioSource a in Append(unusedAudioSources, exclusiveAudioSources))
			a.Stop();
	}
	bool initialized;
	public IEnumerator Start () {
		if (manualCleaning)
			yield break;
		if (controlPanLevels)
			StartCoroutine(ControlPanLevel());

		// Cleaning runs only when two reads half a second apart match, so a source that just
		// started or stopped survives one more round.
		var playingSignature = ReadPlayingSignature();
		while (true) {
			yield return new WaitForSeconds(0.5f);
			var newPlayingSignature = ReadPlayingSignature();
			if (newPlayingSignature == playingSignature)
				CleanIdleSources();
			playingSignature = newPlayingSignature;
		}
	}
	public IEnumerator ControlPanLevel () {
		micTransform = MicController.mic.transform;
		while (true) {
			yield return new WaitForSeconds(0.05f);
			var pan = panLevel.Evaluate(micDistance);
			foreach (AudioSource a in unusedAudioSources)
				if (a)
					a.panLevel = pan;
			foreach (AudioSource p in pool)
				if (p)
					p.panLevel = pan;
			foreach (var managed in managedPool)
				if (!managed.destroyed)
					managed.audioSource.panLevel = pan;
		}
	}
	public void CleanIdleSources () {
		for (var index = 0; index < pool.Length; index++) {
			var o = pool[index];
			// A stopped or clipless source is destroyed and its slot nulled so GetIdle can refill
			// it.
			if (o && (!o.isPlaying || o.clip == null)) {
				pool[index] = null;
				if (createGameObjects)
					Object.Destroy(o.gameObject);
				else
					Object.Destroy(o);
			}
		}
		for (var i = 0; i < managedPool.Length; i++) {
			var spot = managedPool[i];
			// The entry is flagged destroyed even when its source is already gone, which frees the
			// slot for GetManagedIdle.
			if (spot == null || spot.spent || spot.destroyed) {
				var o = spot.audioSource;
				if (o)
					if (createGameObjects)
						Object.Destroy(o.gameObject);
					else
						Object.Destroy(o);
				managedPool[i].destroyed = true;
			}
		}
	}
	/// <summary>
	/// Each pool slot owns one bit, e.g. playing slots 0 and 2 of three give 5. Every live managed
	/// entry sets the same bit, the one after the last pool slot, and past 32 slots the shift count
	/// wraps so bits repeat.
	/// </summary>
	public int ReadPlayingSignature () {
		var sig = 0;
		var i = 0;
		foreach (AudioSource p in pool) {
			if (p && p.isPlaying)
				sig |= 1 << i;
			i++;
		}
		foreach (var p in managedPool)
			if (!p.destroyed && !p.spent)
				sig |= 1 << i;
		return sig;
	}
	public void InitAudioSource (AudioSource s) {
		// Prefab instances keep the prefab's own settings.
		if (createGameObjects && gameObjectPrefab)
			return;
		if (exampleAudioSourceData != null) {
			s.rolloffMode = (AudioRolloffMode)exampleAudioSourceData.rolloffMode;
			if (controlPanLevels && !micTransform)
				micTransform = MicController.mic.transform;
			s.panLevel = controlPanLevels ? panLevel.Evaluate(micDistance) : exampleAudioSourceData.panLevel;
			s.spread = exampleAudioSourceData.spread;
			s.dopplerLevel = exampleAudioSourceData.dopplerLevel;
			s.priority = exampleAudioSourceData.priority;
			s.bypassEffects = exampleAudioSourceData.bypassEffects;
			s.minDistance = exampleAudioSourceData.minDistance;
			s.maxDistance = exampleAudioSourceData.maxDistance;
			// The pool-wide flag can switch ignoring on but never off.
			s.ignoreListenerVolume = exampleAudioSourceData.ignoreListenerVolume || ignoreListenerVolume;
		} else {
			// Without a template source, linear rolloff from 2 to 10 units is used, and effects
			// bypass is only applied outside the editor.
			s.rolloffMode = AudioRolloffMode.Linear;
			s.minDistance = 2;
			s.maxDistance = 10;
			if (controlPanLevels) {
				if (!micTransform)
					micTransform = MicController.mic.transform;
				if (!localTransform)
					localTransform = transform;
				if (controlPanLevels)
					s.panLevel = panLevel.Evaluate(micDistance);
			}
			s.ignoreListenerVolume = ignoreListenerVolume;
			if (!Application.isEditor)
				s.bypassEffects = bypassEffectsInBuilds;
		}
	}

	/// <summary>
	/// Exclusive sources belong to no pool, so neither CleanIdleSources nor Busy touches them; they
	/// are only stopped on enable. IndexOf keeps the list free of duplicates.
	/// </summary>
	public AudioSource GetUnshared () {
		AudioSource source;
		if (unusedAudioSources.Length > 0) {
			source = unusedAudioSources[0];
			unusedAudioSources = RangeFrom(unusedAudioSources, 1);
		} else {
			source = AddAudioSource();
			InitAudioSource(source);
		}
		if (System.Array.IndexOf(exclusiveAudioSources, source) < 0)
			exclusiveAudioSources = Append(exclusiveAudioSources, new AudioSource[] { source });
		return source;
	}
	public bool Busy () {
		var index = currentSource;
		// True only when the pool has at least busyThreshold slots and the next busyThreshold
		// slots after the cursor, wrapping, all play; e.g. 7 slots, threshold 7, cursor 2 checks
		// 3,4,5,6,0,1,2.
		if (pool.Length >= busyThreshold) {
			for (var i = 0; i < busyThreshold; i++) {
				index = (index + 1) % pool.Length;
				if (pool[index] && pool[index] && pool[index].isPlaying) {
					continue;
				}
				return false;
			}
			return true;
		}
		return false;
	}
	public bool ManagedBusy () {
		// Starts from currentSource, the plain pool's cursor, and counts an entry as busy while it
		// is neither spent nor destroyed.
		var i = currentSource;
		if (managedPool.Length >= busyThreshold) {
			for (var j = 0; j < busyThreshold; j++) {
				i = (i + 1) % managedPool.Length;
				if (!managedPool[i].destroyed && !managedPool[i].spent)
					continue;
				return false;
			}
			return true;
		}
		return false;
	}

	AudioSource[] tempInitSources = new AudioSource[0];
	public AudioSource GetIdle () {
		var index = -1;
		// Visits each slot once, starting after the cursor; an empty pool skips the loop, so the
		// modulo never divides by zero. The first stopped source is returned, and the last empty
		// slot seen is remembered.
		for (var i = 0; i < pool.Length; i++) {
			currentSource = (currentSource+1)%pool.Length;
			if (!pool[currentSource])
				index = currentSource;
			else if (!pool[currentSource].isPlaying)
				return pool[currentSource];
		}

		AudioSource source;
		if (unusedAudioSources.Length > 0) {
			source = unusedAudioSources[0];
			unusedAudioSources = RangeFrom(unusedAudioSources, 1);
		} else {
			source = AddAudioSource();
			InitAudioSource(source);
			// Sources created before OnEnable are also noted in tempInitSources.
			if (!initialized)
				tempInitSources = Append(tempInitSources, new AudioSource[1] { source });
		}

		// E.g. slots [playing, empty, playing] with cursor 0: slot 1 is remembered, so the new
		// source fills it and the cursor moves there; with no empty slot the pool grows by one.
		if (index == -1) {
			currentSource = pool.Length;
			pool = Append(pool, new AudioSource[] { source });
		} else {
			currentSource = index;
			pool[currentSource] = source;
		}
		return pool[currentSource];
	}
	public AudioSource GetIdleForGamepad () {
		return GetIdle();
	}
	public ManagedAudioSource GetManagedIdle () {
		var index = -1;
		for (var i = 0; i < managedPool.Length; i++) {
			currentManagedSource = (currentManagedSource+1)%managedPool.Length;
			// A spent entry is recycled by wrapping its same source in a fresh entry, which clears
			// both flags; destroyed slots only receive a new source later.
			if (managedPool[currentManagedSource].destroyed)
				index = currentManagedSource;
			else if (managedPool[currentManagedSource].spent) {
				managedPool[currentManagedSource] = new ManagedAudioSource(managedPool[currentManagedSource].audioSource);
				return managedPool[currentManagedSource];
			}
		}

		AudioSource source;
		if (unusedAudioSources.Length > 0) {
			source = unusedAudioSources[0];
			unusedAudioSources = RangeFrom(unusedAudioSources, 1);
		} else {
			source = AddAudioSource();
			InitAudioSource(source);
			if (!initialized)
				tempInitSources = Append(tempInitSources, new AudioSource[1] { source });
		}
		var m = new ManagedAudioSource(source);

		if (index == -1) {
			currentManagedSource = managedPool.Length;
			managedPool = Append(managedPool, new ManagedAudioSource[] { m });
		} else {
			currentManagedSource = index;
			managedPool[currentManagedSource] = m;
		}
		return managedPool[currentManagedSource];
	}
	public AudioSource AddAudioSource () {
		AudioSource target;
		// Each source gets its own child object; in the editor that child also gets a
		// SoundMeterInfo passed to every non-null listener.
		if (createGameObjects) {
			GameObject instance;
			if (gameObjectPrefab) {
				instance = (GameObject)Object.Instantiate(gameObjectPrefab, transform.position, transform.rotation);
				target = instance.GetComponent<AudioSource>();
			} else {
				instance = new GameObject("AudioSource");
				target = (AudioSource)instance.AddComponent(typeof(AudioSource));
			}
			instance.transform.parent = transform;
			if (Application.isEditor) {
				var info = (SoundMeterInfo)instance.AddComponent(typeof(SoundMeterInfo));
				for (var i = 0; i < listeners.Length; i++)
					if (listeners[i] != null)
						listeners[i].OnNewAudioSource(info);
			}
		} else
			target = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		return target;
	}
	/// <summary>
	/// Yields only playing sources of the plain pool; managed and exclusive sources are left out.
	/// </summary>
	public IEnumerator<AudioSource> EachPlaying () {
		foreach (AudioSource t in pool)
			if (t && t.isPlaying)
			yield return t;
	}

	[System.Serializable]
	internal sealed partial class InitialSources : Boo.Lang.GenericGenerator<AudioSource> {
		internal AudioSourcePool owner;
		public InitialSources (AudioSourcePool owner) {
			this.owner = owner;
		}
		/// <summary>
		/// Each call creates a new Enumerator for the owner, so every OnEnable enumerates again.
		/// </summary>
		public override IEnumerator<AudioSource> GetEnumerator () {
			return new Enumerator(owner);
		}
	}
}
