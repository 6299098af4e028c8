using System.Collections;

/// <summary>
/// Holds one footsteps group; every method forwards to it, so a null field throws everywhere.
/// </summary>
[System.Serializable]
public class OlegWalker : ISoundGroup
{
	public SoundGroupMany footsteps;
	
	public virtual void Retain()
	{
		footsteps.Retain();
	}
	
	public virtual void Release()
	{
		footsteps.Release();
	}
	
	public void PreloadPersistentSounds()
	{
		footsteps.PreloadPersistentSounds();
	}
	
	public virtual void Reset()
	{
		footsteps.Reset();
	}
	
	/// <summary>
	/// Yields exactly the footsteps references, in their own order.
	/// </summary>
	public virtual System.Collections.Generic.IEnumerable<AudioClipLinkRef> AllClipLinkRefs()
	{
		foreach (var i in footsteps.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		yield break;
	}
}
