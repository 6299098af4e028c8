/*
 * Aggregates two repeating tick groups and four single-sound groups and forwards each lifecycle
 * call to all six in declaration order. A new group must be added to all five methods, or that
 * operation will skip it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class OrbDoorSounds : ISoundGroup
{
	public SoundGroupMany tick;
	public SoundGroupMany fail_tick;
	public SoundGroupOne door_open;
	public SoundGroupOne count_start;
	public SoundGroupOne fail_start;
	public SoundGroupOne fail_end;

	public override void Retain ()
	{
		tick.Retain ();
		fail_tick.Retain ();
		door_open.Retain ();
		count_start.Retain ();
		fail_start.Retain ();
		fail_end.Retain ();
	}

	public override void Release ()
	{
		tick.Release ();
		fail_tick.Release ();
		door_open.Release ();
		count_start.Release ();
		fail_start.Release ();
		fail_end.Release ();
	}

	public void PreloadPersistentSounds ()
	{
		tick.PreloadPersistentSounds ();
		fail_tick.PreloadPersistentSounds ();
		door_open.PreloadPersistentSounds ();
		count_start.PreloadPersistentSounds ();
		fail_start.PreloadPersistentSounds ();
		fail_end.PreloadPersistentSounds ();
	}

	/// <summary>
	/// Reset forwards to the same six groups as Retain and Release; it does not itself release
	/// anything.
	/// </summary>
	public override void Reset ()
	{
		tick.Reset ();
		fail_tick.Reset ();
		door_open.Reset ();
		count_start.Reset ();
		fail_start.Reset ();
		fail_end.Reset ();
	}

	/// <summary>
	/// Yields tick, then fail_tick, then the four single groups' references, lazily and without
	/// removing duplicates.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs ()
	{
		foreach (var r in tick.AllClipLinkRefs ()) {
			yield return r;
		}
		foreach (var r in fail_tick.AllClipLinkRefs ()) {
			yield return r;
		}
		foreach (var r in door_open.AllClipLinkRefs ()) {
			yield return r;
		}
		foreach (var r in count_start.AllClipLinkRefs ()) {
			yield return r;
		}
		foreach (var r in fail_start.AllClipLinkRefs ()) {
			yield return r;
		}
		foreach (var r in fail_end.AllClipLinkRefs ()) {
			yield return r;
		}
	}
}
