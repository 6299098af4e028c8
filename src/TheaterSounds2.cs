/*
 * Holds TheaterFX and TheaterBackground and relays each lifecycle call to both in that order,
 * keeping no state itself. Its clip links come out in the same order, TheaterFX first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TheaterSounds2
	: ISoundGroup
{
	public SoundGroupOne TheaterFX;
	public SoundGroupOne TheaterBackground;

	public override void Retain()
	{
		TheaterFX.Retain();
		TheaterBackground.Retain();
	}

	/// <summary>
	/// If TheaterFX is null, the exception stops Release before TheaterBackground is released.
	/// </summary>
	public override void Release()
	{
		TheaterFX.Release();
		TheaterBackground.Release();
	}
	
	public void PreloadPersistentSounds()
	{
		TheaterFX.PreloadPersistentSounds();
		TheaterBackground.PreloadPersistentSounds();
	}
	
	public override void Reset()
	{
		TheaterFX.Reset();
		TheaterBackground.Reset();
	}
	
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs()
	{
		foreach (AudioClipLinkRef clipLink in TheaterFX.AllClipLinkRefs())
		{
			yield return clipLink;
		}
		foreach (AudioClipLinkRef clipLink in TheaterBackground.AllClipLinkRefs())
		{
			yield return clipLink;
		}
	}
}
