/*
 * Aggregates one repeating tick group and six single-sound groups, fanning each lifecycle call out
 * to all seven in the same fixed order. Retain, Release, PreloadPersistentSounds and Reset have no
 * logic of their own, so any required call order comes from the groups themselves. Every field
 * must be assigned: an unassigned one throws when reached, and the groups after it are then
 * skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MachineSounds : ISoundGroup
{
	public SoundGroupMany tick;
	public SoundGroupOne raisePlateau;
	public SoundGroupOne start;
	/// <summary>
	/// The leading underscore lets the field use the reserved word return as its name.
	/// </summary>
	public SoundGroupOne _return;
	public SoundGroupOne end;
	public SoundGroupOne turnForward;
	public SoundGroupOne turnBackward;

	public override void Retain ()
	{
		tick.Retain ();
		raisePlateau.Retain ();
		start.Retain ();
		_return.Retain ();
		end.Retain ();
		turnForward.Retain ();
		turnBackward.Retain ();
	}

	public override void Release ()
	{
		tick.Release ();
		raisePlateau.Release ();
		start.Release ();
		_return.Release ();
		end.Release ();
		turnForward.Release ();
		turnBackward.Release ();
	}

	public void PreloadPersistentSounds ()
	{
		tick.PreloadPersistentSounds ();
		raisePlateau.PreloadPersistentSounds ();
		start.PreloadPersistentSounds ();
		_return.PreloadPersistentSounds ();
		end.PreloadPersistentSounds ();
		turnForward.PreloadPersistentSounds ();
		turnBackward.PreloadPersistentSounds ();
	}

	public override void Reset ()
	{
		tick.Reset ();
		raisePlateau.Reset ();
		start.Reset ();
		_return.Reset ();
		end.Reset ();
		turnForward.Reset ();
		turnBackward.Reset ();
	}

	/// <summary>
	/// Concatenates the seven sequences lazily, in field order.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs ()
	{
		foreach (var r in tick.AllClipLinkRefs ()) {
			yield return r;
		}
		foreach (var r in raisePlateau.AllClipLinkRefs ()) {
			yield return r;
		}
		foreach (var r in start.AllClipLinkRefs ()) {
			yield return r;
		}
		foreach (var r in _return.AllClipLinkRefs ()) {
			yield return r;
		}
		foreach (var r in end.AllClipLinkRefs ()) {
			yield return r;
		}
		foreach (var r in turnForward.AllClipLinkRefs ()) {
			yield return r;
		}
		foreach (var r in turnBackward.AllClipLinkRefs ()) {
			yield return r;
		}
	}
}
