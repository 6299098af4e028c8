/*
 * Groups five SoundGroupOne fields, all thunder or lightning variants, and fans every lifecycle
 * call out to them in field declaration order. Whatever Retain, Release, preloading and Reset
 * track is kept inside each group, not here. AllClipLinkRefs concatenates their links in the same
 * order, from thunder to thunderLowPassedPitchVary.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class NatureSounds
	: ISoundGroup
{
	public SoundGroupOne thunder;
	public SoundGroupOne lightning;
	public SoundGroupOne thunderPitchVary;
	public SoundGroupOne thunderLowPassed;
	public SoundGroupOne thunderLowPassedPitchVary;
	
	/// <summary>
	/// A field left null throws at its own call and skips the ones after it, so groups earlier in
	/// the list stay retained.
	/// </summary>
	public override void Retain()
	{
		thunder.Retain();
		lightning.Retain();
		thunderPitchVary.Retain();
		thunderLowPassed.Retain();
		thunderLowPassedPitchVary.Retain();
	}

	public override void Release()
	{
		thunder.Release();
		lightning.Release();
		thunderPitchVary.Release();
		thunderLowPassed.Release();
		thunderLowPassedPitchVary.Release();
	}
	
	/// <summary>
	/// Not marked override, so a call through an ISoundGroup reference never reaches it; callers
	/// need a NatureSounds reference.
	/// </summary>
	public void PreloadPersistentSounds()
	{
		thunder.PreloadPersistentSounds();
		lightning.PreloadPersistentSounds();
		thunderPitchVary.PreloadPersistentSounds();
		thunderLowPassed.PreloadPersistentSounds();
		thunderLowPassedPitchVary.PreloadPersistentSounds();
	}
	
	public override void Reset()
	{
		thunder.Reset();
		lightning.Reset();
		thunderPitchVary.Reset();
		thunderLowPassed.Reset();
		thunderLowPassedPitchVary.Reset();
	}
	
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs()
	{
		foreach (AudioClipLinkRef clipLink in thunder.AllClipLinkRefs())
		{
			yield return clipLink;
		}
		foreach (AudioClipLinkRef clipLink in lightning.AllClipLinkRefs())
		{
			yield return clipLink;
		}
		foreach (AudioClipLinkRef clipLink in thunderPitchVary.AllClipLinkRefs())
		{
			yield return clipLink;
		}
		foreach (AudioClipLinkRef clipLink in thunderLowPassed.AllClipLinkRefs())
		{
			yield return clipLink;
		}
		foreach (AudioClipLinkRef clipLink in thunderLowPassedPitchVary.AllClipLinkRefs())
		{
			yield return clipLink;
		}
	}
}
