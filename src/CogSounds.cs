/*
 * Bundles three size tiers of SoundGroupMany as one ISoundGroup, forwarding each lifecycle call to
 * small, medium and large in that order and chaining their clip link references into one lazy
 * sequence.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CogSounds : ISoundGroup
{
	public SoundGroupMany small;
	public SoundGroupMany medium;
	public SoundGroupMany large;
	
	public override void Retain()
	{
		small.Retain();
		medium.Retain();
		large.Retain();
	}
	
	public override void Release()
	{
		small.Release();
		medium.Release();
		large.Release();
	}
	
	public void PreloadPersistentSounds()
	{
		small.PreloadPersistentSounds();
		medium.PreloadPersistentSounds();
		large.PreloadPersistentSounds();
	}

	public override void Reset()
	{
		small.Reset();
		medium.Reset();
		large.Reset();
	}
	
	/// <summary>
	/// This is a lazy iterator, so no group is touched until enumeration starts. References come
	/// out small first, then medium, then large.
	/// </summary>
	public override System.Collections.Generic.IEnumerable<AudioClipLinkRef> AllClipLinkRefs()
	{
		foreach (var i in small.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		foreach (var i in medium.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		foreach (var i in large.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		yield break;
	}
}
