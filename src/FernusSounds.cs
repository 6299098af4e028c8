/*
 * Bundles eighteen sound groups into one serializable unit so that callers can act on all of them
 * with a single call. Retain, Release, Reset and PreloadPersistentSounds each forward the call of
 * the same name to every field, in declaration order. AllClipLinkRefs chains the children's clip
 * references in that same order. Each field is used directly, so it must be assigned before any of
 * these methods runs, or a NullReferenceException stops the forwarding partway through.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Marking the class Serializable lets Unity store the public group fields with whatever object
/// holds a FernusSounds.
/// </summary>
[System.Serializable]
public class FernusSounds : ISoundGroup
{

	public SoundGroupOneFadeAble fire;
	public SoundGroupOneFadeAble beam;
	public SoundGroupOneFadeAble quake;
	public SoundGroupOneFadeAble closefurnance;
	public SoundGroupOneFadeAble openfurnance;
	public SoundGroupOneFadeAble closeleftdoor;
	public SoundGroupOneFadeAble openleftdoor;
	public SoundGroupOneFadeAble closerightdoor;
	public SoundGroupOneFadeAble openrightdoor;
	public SoundGroupOneFadeAble roar;
	public SoundGroupOneFadeAble sleep;
	public SoundGroupOneFadeAble chew;
	public SoundGroupOneFadeAble end;
	public SoundGroupOneFadeAble headbang;
	public SoundGroupOneFadeAble ovenFlame;
	public SoundGroupOneFadeAble hot;
	public SoundGroupOneFadeAble movement;
	/// <summary>
	/// Only this member is a SoundGroupManyFadeAble, while the other seventeen are
	/// SoundGroupOneFadeAble, but every method below uses the same calls on all of them.
	/// </summary>
	public SoundGroupManyFadeAble mouthExplode;

	/// <summary>
	/// Release, Reset, PreloadPersistentSounds and AllClipLinkRefs walk the same fields in the same
	/// order, so a group added here needs a matching line in each of them.
	/// </summary>
	public override void Retain ()
	{
		fire.Retain ();
		beam.Retain ();
		quake.Retain ();
		closefurnance.Retain ();
		openfurnance.Retain ();
		closeleftdoor.Retain ();
		openleftdoor.Retain ();
		closerightdoor.Retain ();
		openrightdoor.Retain ();
		roar.Retain ();
		sleep.Retain ();
		chew.Retain ();
		end.Retain ();
		headbang.Retain ();
		ovenFlame.Retain ();
		hot.Retain ();
		movement.Retain ();
		mouthExplode.Retain ();
	}

	public override void Release ()
	{
		fire.Release ();
		beam.Release ();
		quake.Release ();
		closefurnance.Release ();
		openfurnance.Release ();
		closeleftdoor.Release ();
		openleftdoor.Release ();
		closerightdoor.Release ();
		openrightdoor.Release ();
		roar.Release ();
		sleep.Release ();
		chew.Release ();
		end.Release ();
		headbang.Release ();
		ovenFlame.Release ();
		hot.Release ();
		movement.Release ();
		mouthExplode.Release ();
	}

	/// <summary>
	/// Unlike the other four methods, this is not an override, so it can only be called through a
	/// FernusSounds reference and not through ISoundGroup.
	/// </summary>
	public void PreloadPersistentSounds ()
	{
		fire.PreloadPersistentSounds ();
		beam.PreloadPersistentSounds ();
		quake.PreloadPersistentSounds ();
		closefurnance.PreloadPersistentSounds ();
		openfurnance.PreloadPersistentSounds ();
		closeleftdoor.PreloadPersistentSounds ();
		openleftdoor.PreloadPersistentSounds ();
		closerightdoor.PreloadPersistentSounds ();
		openrightdoor.PreloadPersistentSounds ();
		roar.PreloadPersistentSounds ();
		sleep.PreloadPersistentSounds ();
		chew.PreloadPersistentSounds ();
		end.PreloadPersistentSounds ();
		headbang.PreloadPersistentSounds ();
		ovenFlame.PreloadPersistentSounds ();
		hot.PreloadPersistentSounds ();
		movement.PreloadPersistentSounds ();
		mouthExplode.PreloadPersistentSounds ();
	}

	public override void Reset ()
	{
		fire.Reset ();
		beam.Reset ();
		quake.Reset ();
		closefurnance.Reset ();
		openfurnance.Reset ();
		closeleftdoor.Reset ();
		openleftdoor.Reset ();
		closerightdoor.Reset ();
		openrightdoor.Reset ();
		roar.Reset ();
		sleep.Reset ();
		chew.Reset ();
		end.Reset ();
		headbang.Reset ();
		ovenFlame.Reset ();
		hot.Reset ();
		movement.Reset ();
		mouthExplode.Reset ();
	}

	/// <summary>
	/// This is a lazy iterator, so nothing runs until it is enumerated, and each child's sequence
	/// finishes before the next begins. For example, if fire yields 2 refs and beam yields 3, the
	/// first five items are fire's two followed by beam's three.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs ()
	{
		foreach (var child in fire.AllClipLinkRefs())
			yield return child;
		foreach (var child in beam.AllClipLinkRefs())
			yield return child;
		foreach (var child in quake.AllClipLinkRefs())
			yield return child;
		foreach (var child in closefurnance.AllClipLinkRefs())
			yield return child;
		foreach (var child in openfurnance.AllClipLinkRefs())
			yield return child;
		foreach (var child in closeleftdoor.AllClipLinkRefs())
			yield return child;
		foreach (var child in openleftdoor.AllClipLinkRefs())
			yield return child;
		foreach (var child in closerightdoor.AllClipLinkRefs())
			yield return child;
		foreach (var child in openrightdoor.AllClipLinkRefs())
			yield return child;
		foreach (var child in roar.AllClipLinkRefs())
			yield return child;
		foreach (var child in sleep.AllClipLinkRefs())
			yield return child;
		foreach (var child in chew.AllClipLinkRefs())
			yield return child;
		foreach (var child in end.AllClipLinkRefs())
			yield return child;
		foreach (var child in headbang.AllClipLinkRefs())
			yield return child;
		foreach (var child in ovenFlame.AllClipLinkRefs())
			yield return child;
		foreach (var child in hot.AllClipLinkRefs())
			yield return child;
		foreach (var child in movement.AllClipLinkRefs())
			yield return child;
		// Because mouthExplode is last, its clip references always follow those of the seventeen
		// single groups.
		foreach (var child in mouthExplode.AllClipLinkRefs())
			yield return child;
	}
}
