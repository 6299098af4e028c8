/*
 * Wraps a single sound group, forwarding every lifecycle call and the clip enumeration to it
 * unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DebugSounds : ISoundGroup
{
	public SoundGroupOne test;

	public override void Retain ()
	{
		test.Retain ();
	}

	public override void Release ()
	{
		test.Release ();
	}

	public void PreloadPersistentSounds ()
	{
		test.PreloadPersistentSounds ();
	}

	public override void Reset ()
	{
		test.Reset ();
	}

	/// <summary>
	/// Lazily yields the wrapped group's references, so nothing runs until the caller enumerates.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs ()
	{
		foreach (var r in test.AllClipLinkRefs ()) {
			yield return r;
		}
	}
}
