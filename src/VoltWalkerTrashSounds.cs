using System.Collections.Generic;

/// <summary>
/// The VoltWalker trash has no sounds of its own yet; it keeps its place among SoundConfig's groups.
/// </summary>
[System.Serializable]
public class VoltWalkerTrashSounds : ISoundGroup
{
	public override void Retain ()
	{
	}

	public override void Release ()
	{
	}

	public void PreloadPersistentSounds ()
	{
	}

	public override void Reset ()
	{
	}

	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs ()
	{
		yield break;
	}
}
