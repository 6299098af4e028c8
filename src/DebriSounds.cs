/*
 * Wraps one SoundGroupMany, debriExplode, as a serializable sound group, forwarding retain,
 * release, preload and reset calls to it and passing its clip link references through unchanged.
 */
using System.Collections;
using System.Collections.Generic;
	
[System.Serializable]
public class DebriSounds : ISoundGroup 
{
	public SoundGroupMany debriExplode;
	
	override public void Retain()
	{
		debriExplode.Retain();
	}

	override public void Release()
	{
		debriExplode.Release();
	}

	public void PreloadPersistentSounds()
	{
		debriExplode.PreloadPersistentSounds();
	}

	override public void Reset()
	{
		debriExplode.Reset();
	}

	override public IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
		foreach (var acl in debriExplode.AllClipLinkRefs())
			yield return acl;
		yield break;
	}
}
