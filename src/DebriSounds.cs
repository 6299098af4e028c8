using System.Collections;
using System.Collections.Generic;
	
[System.Serializable]
public class DebriSounds : ISoundGroup 
{
	/// <summary>
	/// This is the only group, so every method below forwards to it alone.
	/// </summary>
	public SoundGroupMany debriExplode;
	
	virtual public void Retain()
	{
		debriExplode.Retain();
	}

	virtual public void Release()
	{
		debriExplode.Release();
	}

	public void PreloadPersistentSounds()
	{
		debriExplode.PreloadPersistentSounds();
	}

	virtual public void Reset()
	{
		debriExplode.Reset();
	}

	/// <summary>
	/// Nothing is read from debriExplode until the result is enumerated.
	/// </summary>
	virtual public IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
		foreach (var acl in debriExplode.AllClipLinkRefs())
			yield return acl;
		yield break;
	}
}
