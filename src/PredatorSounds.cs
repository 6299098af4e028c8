/*
 * Holds sixteen SoundGroupMany groups for a predator, from footsteps and landings to chase
 * give-ups and death, and makes them act as one ISoundGroup. Retain, Release,
 * PreloadPersistentSounds and Reset each fan the call out to all sixteen groups in declaration
 * order. AllClipLinkRefs concatenates their references in that same order. A group added here must
 * be wired into all five methods, or that operation will skip it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PredatorSounds : ISoundGroup
{
	/// <summary>
	/// Every field below must be assigned before any lifecycle method runs. A null group throws
	/// NullReferenceException mid fan-out, leaving the groups after it uncalled.
	/// </summary>
	public SoundGroupMany footsteps;
	public SoundGroupMany footstepsRainy;
	public SoundGroupMany idle;
	public SoundGroupMany jump;
	public SoundGroupMany landGround;
	public SoundGroupMany landWall;
	public SoundGroupMany landLedge;
	public SoundGroupMany charge;
	public SoundGroupMany attack;
	/// <summary>
	/// These are three separate give-up groups, each retained, released and enumerated on its own
	/// like the other fields.
	/// </summary>
	public SoundGroupMany chaseGiveUp;
	public SoundGroupMany chaseGiveUp2;
	public SoundGroupMany chaseGiveUp3;
	public SoundGroupMany climbLedge;
	public SoundGroupMany faint;
	public SoundGroupMany death;
	public SoundGroupMany startRun;
	
	public override void Retain()
	{
		footsteps.Retain();
		footstepsRainy.Retain();
		idle.Retain();
		jump.Retain();
		landGround.Retain();
		landWall.Retain();
		landLedge.Retain();
		charge.Retain();
		attack.Retain();
		chaseGiveUp.Retain();
		chaseGiveUp2.Retain();
		chaseGiveUp3.Retain();
		climbLedge.Retain();
		faint.Retain();
		death.Retain();
		startRun.Retain();
	}
	
	/// <summary>
	/// Releases the groups in the same order Retain uses, not in reverse.
	/// </summary>
	public override void Release()
	{
		footsteps.Release();
		footstepsRainy.Release();
		idle.Release();
		jump.Release();
		landGround.Release();
		landWall.Release();
		landLedge.Release();
		charge.Release();
		attack.Release();
		chaseGiveUp.Release();
		chaseGiveUp2.Release();
		chaseGiveUp3.Release();
		climbLedge.Release();
		faint.Release();
		death.Release();
		startRun.Release();
	}
	
	/// <summary>
	/// Declared without override, so a call through an ISoundGroup-typed reference does not
	/// dispatch here. Callers need a PredatorSounds-typed reference, which also covers the Grue,
	/// Oleg and Soldier subclasses.
	/// </summary>
	public void PreloadPersistentSounds()
	{
		footsteps.PreloadPersistentSounds();
		footstepsRainy.PreloadPersistentSounds();
		idle.PreloadPersistentSounds();
		jump.PreloadPersistentSounds();
		landGround.PreloadPersistentSounds();
		landWall.PreloadPersistentSounds();
		landLedge.PreloadPersistentSounds();
		charge.PreloadPersistentSounds();
		attack.PreloadPersistentSounds();
		chaseGiveUp.PreloadPersistentSounds();
		chaseGiveUp2.PreloadPersistentSounds();
		chaseGiveUp3.PreloadPersistentSounds();
		climbLedge.PreloadPersistentSounds();
		faint.PreloadPersistentSounds();
		death.PreloadPersistentSounds();
		startRun.PreloadPersistentSounds();
	}

	public override void Reset()
	{
		footsteps.Reset();
		footstepsRainy.Reset();
		idle.Reset();
		jump.Reset();
		landGround.Reset();
		landWall.Reset();
		landLedge.Reset();
		charge.Reset();
		attack.Reset();
		chaseGiveUp.Reset();
		chaseGiveUp2.Reset();
		chaseGiveUp3.Reset();
		climbLedge.Reset();
		faint.Reset();
		death.Reset();
		startRun.Reset();
	}
	
	/// <summary>
	/// This is a lazy iterator: each group's AllClipLinkRefs is called only when enumeration
	/// reaches it, so a consumer that stops early never touches later groups. Example: two
	/// footsteps refs, none in footstepsRainy and one in idle come out as those three, in that
	/// order, before any from jump.
	/// </summary>
	public override System.Collections.Generic.IEnumerable<AudioClipLinkRef> AllClipLinkRefs()
	{
		foreach (var i in footsteps.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		foreach (var i in footstepsRainy.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		foreach (var i in idle.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		foreach (var i in jump.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		foreach (var i in landGround.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		foreach (var i in landWall.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		foreach (var i in landLedge.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		foreach (var i in charge.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		foreach (var i in attack.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		foreach (var i in chaseGiveUp.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		foreach (var i in chaseGiveUp2.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		foreach (var i in chaseGiveUp3.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		foreach (var i in climbLedge.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		foreach (var i in faint.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		foreach (var i in death.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		foreach (var i in startRun.AllClipLinkRefs())
		{
			yield return (AudioClipLinkRef)i;
		}

		yield break;
	}
}
