/*
 * Forwards every lifecycle call and the clip enumeration to one ground-impact sound group; the
 * field must be assigned, since each call dereferences it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class IngotSounds : ISoundGroup
{
	public SoundGroupMany impactGround;

	public override void Retain ()
	{
		impactGround.Retain ();
	}

	public override void Release ()
	{
		impactGround.Release ();
	}

	public void PreloadPersistentSounds ()
	{
		impactGround.PreloadPersistentSounds ();
	}

	public override void Reset ()
	{
		impactGround.Reset ();
	}

	/// <summary>
	/// Deferred iterator passing through the group's references.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs ()
	{
		foreach (var r in impactGround.AllClipLinkRefs ()) {
			yield return r;
		}
	}
}
