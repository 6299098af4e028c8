/*
 * Moves an AudioSource's volume and pitch toward target values over a duration, interpolating
 * volume in decibels. Callers set the source and targets with Init and then call Fade. Fade
 * replaces any fader already working on the same source and starts the FadeLoop coroutine. A
 * static dictionary records the active fader for each source; a fader removes its own entry when
 * destroyed and destroys itself when the fade ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SoundFader : MonoBehaviour
{
	[NonSerialized]
	protected static Dictionary<AudioSource,SoundFader> currentFaders = new Dictionary<AudioSource,SoundFader>();

	public AudioSource _source;

	public float _duration;

	/// <summary>
	/// Treated as decibels: it is interpolated against the source volume converted with
	/// LinearToDecibel, then turned back with DecibelToLinear.
	/// </summary>
	public float _targetVolume;

	public float _targetPitch;

	private float startTime;

	private float targetTime;

	private float startVolume;

	private float startPitch;

	public SoundFader()
	{
		_duration = 1f;
		_targetVolume = 1f;
		_targetPitch = 1f;
	}

	public void OnDestroy()
	{
		if ((UnityEngine.Object)currentFaders[this.source] == (UnityEngine.Object)this)
		{
			currentFaders.Remove(this.source);
		}
	}

	public void Fade()
	{
		float time = Time.time;
		SoundFader fader = default(SoundFader);
		if (currentFaders.TryGetValue(this.source, out fader))
		{
			// When the old fader was heading to the same targets, the new fade ends no later than
			// the old one would have, capped at one second. With duration 1 and 0.4 s left, the
			// result is 0.4; with 3 s left, the remaining time clamps to 1 and the duration stays
			// 1.
			if (fader.targetVolume == this.targetVolume && fader.targetPitch == this.targetPitch)
			{
				this.duration = Mathf.Min(this.duration, Mathf.Clamp01(fader.targetTime - time));
			}
			UnityEngine.Object.Destroy(fader);
		}
		startTime = time;
		startVolume = SoundTool.LinearToDecibel(this.source.volume);
		startPitch = this.source.pitch;
		targetTime = startTime + this.duration;
		// Registration happens after the old fader has been passed to Destroy, so the old fader's
		// later OnDestroy finds this fader in the entry and leaves it in place.
		currentFaders[this.source] = this;
		StartCoroutine(this.FadeLoop());
	}

	public IEnumerator FadeLoop()
	{
		float current_time = Time.time;
		while (true)
		{
			if (_source && !(current_time > (float)targetTime))
			{
				// InverseLerp clamps to the range 0..1, so progression is 0 at startTime and 1 at
				// targetTime.
				float progression = Mathf.InverseLerp((float)startTime, (float)targetTime, (float)current_time);
				float vol = Mathf.Lerp((float)startVolume, (float)targetVolume, (float)progression);
				_source.volume = SoundTool.DecibelToLinear(vol);
				_source.pitch = Mathf.Lerp((float)startPitch, (float)targetPitch, (float)progression);
			}
			else
			{
				if (!(current_time <= (float)targetTime))
				{
					source.volume = SoundTool.DecibelToLinear((float)targetVolume);
					source.pitch = targetPitch;
				}
				// A fade that ends at a linear volume of exactly zero also stops playback.
				if (source.volume == (float)0)
				{
					source.Stop();
				}
				UnityEngine.Object.Destroy(this);
				yield break;
			}
			// Each step waits one frame's length and then re-reads the clock, so progression
			// follows real elapsed time rather than a fixed count of steps.
			yield return new WaitForSeconds((float)Time.deltaTime);
			current_time = Time.time;
		}
	}

	public void Init(AudioSource src, float d, float vol, float p)
	{
		this.source = src;
		this.duration = d;
		this.targetVolume = vol;
		this.targetPitch = p;
	}

	public AudioSource source
	{
		get
		{
			return _source;
		}
		set
		{
			_source = value;
		}
	}

	public float duration
	{
		get
		{
			return _duration;
		}
		set
		{
			_duration = value;
		}
	}

	public float targetVolume
	{
		get
		{
			return _targetVolume;
		}
		set
		{
			_targetVolume = value;
		}
	}

	public float targetPitch
	{
		get
		{
			return _targetPitch;
		}
		set
		{
			_targetPitch = value;
		}
	}
}
