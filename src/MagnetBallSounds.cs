/*
 * Bundles one impact group and passes each lifecycle call and the clip enumeration straight to it;
 * the class holds no state of its own.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class MagnetBallSounds
	: ISoundGroup
{
	public SoundGroupMany impact;

	public override void Retain()
	{
		impact.Retain();
	}

	public override void Release()
	{
		impact.Release();
	}
	
	public void PreloadPersistentSounds()
	{
		impact.PreloadPersistentSounds();
	}
	
	public override void Reset()
	{
		impact.Reset();
	}
	
	/// <summary>
	/// Lazy iterator: impact is not asked for its links until the returned sequence is enumerated.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs()
	{
		foreach (AudioClipLinkRef clipLink in impact.AllClipLinkRefs())
		{
			yield return clipLink;
		}
	}
}
