/*
 * Groups three SoundGroupOne fields for the first, second and third running stages as one
 * ISoundGroup. Each lifecycle call is forwarded to the three in that order.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SoldierOutlineSounds : ISoundGroup
{
	/// <summary>
	/// These are SoundGroupOne rather than SoundGroupMany, yet they are driven by the same Retain,
	/// Release, PreloadPersistentSounds, Reset and AllClipLinkRefs calls.
	/// </summary>
	public SoundGroupOne running_first;
	public SoundGroupOne running_second;
	public SoundGroupOne running_third;
	
	public override void Retain()
	{
		running_first.Retain();
		running_second.Retain();
		running_third.Retain();
	}
	
	public override void Release()
	{
		running_first.Release();
		running_second.Release();
		running_third.Release();
	}
	
	/// <summary>
	/// Not an override, so it is reached only through a SoldierOutlineSounds-typed reference.
	/// </summary>
	public void PreloadPersistentSounds()
	{
		running_first.PreloadPersistentSounds();
		running_second.PreloadPersistentSounds();
		running_third.PreloadPersistentSounds();
	}

	public override void Reset()
	{
		running_first.Reset();
		running_second.Reset();
		running_third.Reset();
	}
	
	/// <summary>
	/// Yields first-stage references before second and third. Enumeration is lazy, so nothing is
	/// read until the result is iterated.
	/// </summary>
	public override System.Collections.Generic.IEnumerable<AudioClipLinkRef> AllClipLinkRefs()
	{
		foreach (var i in running_first.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		foreach (var i in running_second.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		foreach (var i in running_third.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		yield break;
	}
}
