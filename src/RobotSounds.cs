/*
 * Groups three SoundGroupMany fields and forwards each lifecycle call to them in the order
 * footsteps, init, stop. AllClipLinkRefs yields their links in that same order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class RobotSounds
	: ISoundGroup
{
	public SoundGroupMany footsteps;
	public SoundGroupMany init;
	public SoundGroupMany stop;

	public override void Retain()
	{
		footsteps.Retain();
		init.Retain();
		stop.Retain();
	}
	
	public override void Release()
	{
		footsteps.Release();
		init.Release();
		stop.Release();
	}
	
	/// <summary>
	/// Declared without override, so it runs only when called on a RobotSounds reference, not
	/// through ISoundGroup.
	/// </summary>
	public void PreloadPersistentSounds()
	{
		footsteps.PreloadPersistentSounds();
		init.PreloadPersistentSounds();
		stop.PreloadPersistentSounds();
	}
	
	public override void Reset()
	{
		footsteps.Reset();
		init.Reset();
		stop.Reset();
	}
	
	/// <summary>
	/// Deferred: each new enumeration asks all three groups for their links again.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs()
	{
		foreach (AudioClipLinkRef clipLink in footsteps.AllClipLinkRefs())
		{
			yield return clipLink;
		}
		foreach (AudioClipLinkRef clipLink in init.AllClipLinkRefs())
		{
			yield return clipLink;
		}
		foreach (AudioClipLinkRef clipLink in stop.AllClipLinkRefs())
		{
			yield return clipLink;
		}
	}
}
