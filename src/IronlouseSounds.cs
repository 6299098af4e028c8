/*
 * Holds eight sound groups and forwards each lifecycle call (Retain, Release, Reset,
 * PreloadPersistentSounds) to all of them in the order the fields are declared. AllClipLinkRefs
 * joins the clip references of the same eight groups into one lazy sequence. A group field added
 * later has to be added to all five methods, or that method will skip it.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class IronlouseSounds: ISoundGroup
{
	/// <summary>
	/// If any group field is null, each method below throws NullReferenceException when it reaches
	/// that field. The groups before it have already received the call and the groups after it have
	/// not.
	/// </summary>
	public SoundGroupPolarized receiveCharge;
	public SoundGroupPolarized maintainCharge;
	public SoundGroupPolarized looseCharge;

	public SoundGroupOne fold;
	public SoundGroupOne unfold;

	public SoundGroupOne turn;

	public SoundGroupMany footsteps;
	public SoundGroupMany impactGround;

	/// <summary>
	/// Retain and Release touch the same groups in the same order, so each group gets one Retain
	/// for each Release. If one call throws, every group after it is skipped.
	/// </summary>
	public override void Retain ()
	{
		receiveCharge.Retain ();
		maintainCharge.Retain ();
		looseCharge.Retain ();

		fold.Retain ();
		unfold.Retain ();

		turn.Retain ();

		footsteps.Retain ();
		impactGround.Retain ();
	}

	public override void Release ()
	{
		receiveCharge.Release ();
		maintainCharge.Release ();
		looseCharge.Release ();

		fold.Release ();
		unfold.Release ();

		turn.Release ();

		footsteps.Release ();
		impactGround.Release ();
	}

	/// <summary>
	/// This method has no override modifier, so a call made through an ISoundGroup reference does
	/// not reach it.
	/// </summary>
	public void PreloadPersistentSounds ()
	{
		receiveCharge.PreloadPersistentSounds ();
		maintainCharge.PreloadPersistentSounds ();
		looseCharge.PreloadPersistentSounds ();

		fold.PreloadPersistentSounds ();
		unfold.PreloadPersistentSounds ();

		turn.PreloadPersistentSounds ();

		footsteps.PreloadPersistentSounds ();
		impactGround.PreloadPersistentSounds ();
	}

	public override void Reset ()
	{
		receiveCharge.Reset ();
		maintainCharge.Reset ();
		looseCharge.Reset ();

		fold.Reset ();
		unfold.Reset ();

		turn.Reset ();

		footsteps.Reset ();
		impactGround.Reset ();
	}

	/// <summary>
	/// This is an iterator, so nothing runs until the caller enumerates it. Each group's
	/// AllClipLinkRefs is only called after the previous group's sequence is used up. For example,
	/// with two refs in receiveCharge, one in fold and none elsewhere, it yields three refs, with
	/// receiveCharge's two first. The using blocks dispose the open inner enumerator even if the
	/// caller stops early.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs ()
	{
		using (IEnumerator<AudioClipLinkRef> enumerator = receiveCharge.AllClipLinkRefs ().GetEnumerator ()) {
			while (enumerator.MoveNext ()) {
				AudioClipLinkRef clipRef = enumerator.Current;
				yield return clipRef;
			}
		}
		using (IEnumerator<AudioClipLinkRef> enumerator = maintainCharge.AllClipLinkRefs ().GetEnumerator ()) {
			while (enumerator.MoveNext ()) {
				AudioClipLinkRef clipRef = enumerator.Current;
				yield return clipRef;
			}
		}
		using (IEnumerator<AudioClipLinkRef> enumerator = looseCharge.AllClipLinkRefs ().GetEnumerator ()) {
			while (enumerator.MoveNext ()) {
				AudioClipLinkRef clipRef = enumerator.Current;
				yield return clipRef;
			}
		}
		using (IEnumerator<AudioClipLinkRef> enumerator = fold.AllClipLinkRefs ().GetEnumerator ()) {
			while (enumerator.MoveNext ()) {
				AudioClipLinkRef clipRef = enumerator.Current;
				yield return clipRef;
			}
		}
		using (IEnumerator<AudioClipLinkRef> enumerator = unfold.AllClipLinkRefs ().GetEnumerator ()) {
			while (enumerator.MoveNext ()) {
				AudioClipLinkRef clipRef = enumerator.Current;
				yield return clipRef;
			}
		}
		using (IEnumerator<AudioClipLinkRef> enumerator = turn.AllClipLinkRefs ().GetEnumerator ()) {
			while (enumerator.MoveNext ()) {
				AudioClipLinkRef clipRef = enumerator.Current;
				yield return clipRef;
			}
		}
		using (IEnumerator<AudioClipLinkRef> enumerator = footsteps.AllClipLinkRefs ().GetEnumerator ()) {
			while (enumerator.MoveNext ()) {
				AudioClipLinkRef clipRef = enumerator.Current;
				yield return clipRef;
			}
		}
		using (IEnumerator<AudioClipLinkRef> enumerator = impactGround.AllClipLinkRefs ().GetEnumerator ()) {
			while (enumerator.MoveNext ()) {
				AudioClipLinkRef clipRef = enumerator.Current;
				yield return clipRef;
			}
		}
	}
}
