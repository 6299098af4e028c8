/*
 * Wraps one footsteps group as an ISoundGroup, passing each lifecycle call straight to it and
 * re-yielding its clip link references.
 */
using System.Collections;

[System.Serializable]
public class OlegWalker : ISoundGroup
{
	public SoundGroupMany footsteps;
	
	public override void Retain()
	{
		footsteps.Retain();
	}
	
	public override void Release()
	{
		footsteps.Release();
	}
	
	/// <summary>
	/// Declared without override, so a call through an ISoundGroup-typed reference does not
	/// dispatch here.
	/// </summary>
	public void PreloadPersistentSounds()
	{
		footsteps.PreloadPersistentSounds();
	}
	
	public override void Reset()
	{
		footsteps.Reset();
	}
	
	public override System.Collections.Generic.IEnumerable<AudioClipLinkRef> AllClipLinkRefs()
	{
		foreach (var i in footsteps.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		yield break;
	}
}
