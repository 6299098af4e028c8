using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every call forwards to impactGround only, so this group holds or frees exactly what that one
/// field does.
/// </summary>
[System.Serializable]
public class IngotSounds : ISoundGroup
{
	public SoundGroupMany impactGround;

	public virtual void Retain ()
	{
		impactGround.Retain ();
	}

	public virtual void Release ()
	{
		impactGround.Release ();
	}

	public void PreloadPersistentSounds ()
	{
		impactGround.PreloadPersistentSounds ();
	}

	public virtual void Reset ()
	{
		impactGround.Reset ();
	}

	public virtual IEnumerable<AudioClipLinkRef> AllClipLinkRefs ()
	{
		// Yields lazily; nothing is listed until the caller enumerates.
		foreach (var r in impactGround.AllClipLinkRefs ()) {
			yield return r;
		}
	}
}
