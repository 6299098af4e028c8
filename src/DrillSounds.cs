/*
 * Bundles two multi-sound groups and forwards each lifecycle call to both in field order, belt
 * before engine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DrillSounds : ISoundGroup
{
	public SoundGroupMany belt;
	public SoundGroupMany engine;

	public override void Retain ()
	{
		belt.Retain ();
		engine.Retain ();
	}

	public override void Release ()
	{
		belt.Release ();
		engine.Release ();
	}

	public void PreloadPersistentSounds ()
	{
		belt.PreloadPersistentSounds ();
		engine.PreloadPersistentSounds ();
	}

	public override void Reset ()
	{
		belt.Reset ();
		engine.Reset ();
	}

	/// <summary>
	/// Deferred iterator that yields belt's references and then engine's; duplicates shared by the
	/// two groups are not filtered.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs ()
	{
		foreach (var r in belt.AllClipLinkRefs ()) {
			yield return r;
		}
		foreach (var r in engine.AllClipLinkRefs ()) {
			yield return r;
		}
	}
}
