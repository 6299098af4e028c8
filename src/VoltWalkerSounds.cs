/*
 * Holds six sound groups and forwards Retain, Release, Reset and PreloadPersistentSounds to each
 * one in field order, while AllClipLinkRefs chains their clip references lazily. It follows the
 * same pattern as IronlouseSounds, with deliverCharge in place of receiveCharge, looseCharge and
 * turn.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class VoltWalkerSounds: ISoundGroup
{
	/// <summary>
	/// A null group field throws NullReferenceException partway through any method below, after the
	/// earlier groups have already been handled.
	/// </summary>
	public SoundGroupPolarized maintainCharge;
	public SoundGroupPolarized deliverCharge;

	public SoundGroupOne fold;
	public SoundGroupOne unfold;

	public SoundGroupMany footsteps;
	public SoundGroupMany impactGround;

	/// <summary>
	/// Release walks the same six groups in the same order, which keeps the retain count of each
	/// group balanced.
	/// </summary>
	public override void Retain ()
	{
		maintainCharge.Retain ();
		deliverCharge.Retain ();

		fold.Retain ();
		unfold.Retain ();

		footsteps.Retain ();
		impactGround.Retain ();
	}

	public override void Release ()
	{
		maintainCharge.Release ();
		deliverCharge.Release ();

		fold.Release ();
		unfold.Release ();

		footsteps.Release ();
		impactGround.Release ();
	}

	/// <summary>
	/// This method is not an override, so callers holding only an ISoundGroup reference do not
	/// reach it.
	/// </summary>
	public void PreloadPersistentSounds ()
	{
		maintainCharge.PreloadPersistentSounds ();
		deliverCharge.PreloadPersistentSounds ();

		fold.PreloadPersistentSounds ();
		unfold.PreloadPersistentSounds ();

		footsteps.PreloadPersistentSounds ();
		impactGround.PreloadPersistentSounds ();
	}

	public override void Reset ()
	{
		maintainCharge.Reset ();
		deliverCharge.Reset ();

		fold.Reset ();
		unfold.Reset ();

		footsteps.Reset ();
		impactGround.Reset ();
	}

	/// <summary>
	/// Refs come out grouped by field, with maintainCharge's first and impactGround's last. No
	/// sub-sequence is requested until the one before it is exhausted. Stopping early disposes the
	/// inner enumerator that is currently open.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs ()
	{
		using (IEnumerator<AudioClipLinkRef> enumerator = maintainCharge.AllClipLinkRefs ().GetEnumerator ()) {
			while (enumerator.MoveNext ()) {
				AudioClipLinkRef clipRef = enumerator.Current;
				yield return clipRef;
			}
		}
		using (IEnumerator<AudioClipLinkRef> enumerator = deliverCharge.AllClipLinkRefs ().GetEnumerator ()) {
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
