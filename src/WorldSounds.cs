/*
 * Groups sound fields into six serializable classes, each deriving from ISoundGroup and passing
 * every call on to the fields it holds. Retain, Release, Reset and PreloadPersistentSounds each
 * call the method of the same name on every field, in declaration order. AllClipLinkRefs lazily
 * joins the fields' clip references in that same order. None of the classes keeps any state beyond
 * its field references, and no forwarding call checks for null, so an unassigned field makes that
 * call throw.
 */
using System.Collections.Generic;

/// <summary>
/// Marked serializable so the public field can be filled in from serialized data rather than built
/// in code.
/// </summary>
[System.Serializable]
public class KingSecuritySounds : ISoundGroup
{
	public SoundGroupOne floorBreak;

	public override void Retain()
	{
		floorBreak.Retain();
	}

	public override void Release()
	{
		floorBreak.Release();
	}

	/// <summary>
	/// Declared without override, so this method is reached only through a reference typed as this
	/// class, not through an ISoundGroup reference.
	/// </summary>
	public void PreloadPersistentSounds()
	{
		floorBreak.PreloadPersistentSounds();
	}

	public override void Reset()
	{
		floorBreak.Reset();
	}

	/// <summary>
	/// As an iterator, nothing runs until the caller enumerates, and each reference from the field
	/// is passed through unchanged, duplicates included.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs()
	{
		foreach (AudioClipLinkRef clipRef in floorBreak.AllClipLinkRefs())
			yield return clipRef;
	}
}

/// <summary>
/// Has the same single-field shape as the class above; only the field it forwards to differs.
/// </summary>
[System.Serializable]
public class BreakableWallSounds : ISoundGroup
{
	public SoundGroupOne breakableWall;

	public override void Retain()
	{
		breakableWall.Retain();
	}

	public override void Release()
	{
		breakableWall.Release();
	}

	public void PreloadPersistentSounds()
	{
		breakableWall.PreloadPersistentSounds();
	}

	public override void Reset()
	{
		breakableWall.Reset();
	}

	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs()
	{
		foreach (AudioClipLinkRef clipRef in breakableWall.AllClipLinkRefs())
			yield return clipRef;
	}
}

/// <summary>
/// Holds four separate single-sound groups, and every method below touches all four, so a new field
/// must be added to each of the five methods or it will be skipped there.
/// </summary>
[System.Serializable]
public class RavenSounds : ISoundGroup
{
	public SoundGroupOne raven01;

	public SoundGroupOne raven02;

	public SoundGroupOne raven03;

	public SoundGroupOne raven04;

	public override void Retain()
	{
		raven01.Retain();
		raven02.Retain();
		raven03.Retain();
		raven04.Retain();
	}

	public override void Release()
	{
		raven01.Release();
		raven02.Release();
		raven03.Release();
		raven04.Release();
	}

	public void PreloadPersistentSounds()
	{
		raven01.PreloadPersistentSounds();
		raven02.PreloadPersistentSounds();
		raven03.PreloadPersistentSounds();
		raven04.PreloadPersistentSounds();
	}

	public override void Reset()
	{
		raven01.Reset();
		raven02.Reset();
		raven03.Reset();
		raven04.Reset();
	}

	/// <summary>
	/// Yields every reference from one field before moving to the next. For example, if the first
	/// two fields report two references each, items 0 and 1 come from the first field and items 2
	/// and 3 from the second.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs()
	{
		foreach (AudioClipLinkRef clipRef in raven01.AllClipLinkRefs())
			yield return clipRef;
		foreach (AudioClipLinkRef clipRef in raven02.AllClipLinkRefs())
			yield return clipRef;
		foreach (AudioClipLinkRef clipRef in raven03.AllClipLinkRefs())
			yield return clipRef;
		foreach (AudioClipLinkRef clipRef in raven04.AllClipLinkRefs())
			yield return clipRef;
	}
}

/// <summary>
/// Handles three single-sound groups the same way, forwarding in field declaration order.
/// </summary>
[System.Serializable]
public class OlegOtherSounds : ISoundGroup
{
	public SoundGroupOne olegBreak;

	public SoundGroupOne olegHelp;

	public SoundGroupOne olegBackgroundMachine;

	public override void Retain()
	{
		olegBreak.Retain();
		olegHelp.Retain();
		olegBackgroundMachine.Retain();
	}

	public override void Release()
	{
		olegBreak.Release();
		olegHelp.Release();
		olegBackgroundMachine.Release();
	}

	public void PreloadPersistentSounds()
	{
		olegBreak.PreloadPersistentSounds();
		olegHelp.PreloadPersistentSounds();
		olegBackgroundMachine.PreloadPersistentSounds();
	}

	public override void Reset()
	{
		olegBreak.Reset();
		olegHelp.Reset();
		olegBackgroundMachine.Reset();
	}

	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs()
	{
		foreach (AudioClipLinkRef clipRef in olegBreak.AllClipLinkRefs())
			yield return clipRef;
		foreach (AudioClipLinkRef clipRef in olegHelp.AllClipLinkRefs())
			yield return clipRef;
		foreach (AudioClipLinkRef clipRef in olegBackgroundMachine.AllClipLinkRefs())
			yield return clipRef;
	}
}

/// <summary>
/// Every field here is a SoundGroupMany rather than a SoundGroupOne, yet each receives the same
/// five calls.
/// </summary>
[System.Serializable]
public class TowerDoorSounds : ISoundGroup
{
	public SoundGroupMany engineStart;

	public SoundGroupMany engineRun;

	public SoundGroupMany engineStop;

	public SoundGroupMany liftStart;

	public SoundGroupMany liftEnd;

	public SoundGroupMany dropStart;

	public SoundGroupMany dropEnd;

	public override void Retain()
	{
		engineStart.Retain();
		engineRun.Retain();
		engineStop.Retain();
		liftStart.Retain();
		liftEnd.Retain();
		dropStart.Retain();
		dropEnd.Retain();
	}

	public override void Release()
	{
		engineStart.Release();
		engineRun.Release();
		engineStop.Release();
		liftStart.Release();
		liftEnd.Release();
		dropStart.Release();
		dropEnd.Release();
	}

	public void PreloadPersistentSounds()
	{
		engineStart.PreloadPersistentSounds();
		engineRun.PreloadPersistentSounds();
		engineStop.PreloadPersistentSounds();
		liftStart.PreloadPersistentSounds();
		liftEnd.PreloadPersistentSounds();
		dropStart.PreloadPersistentSounds();
		dropEnd.PreloadPersistentSounds();
	}

	public override void Reset()
	{
		engineStart.Reset();
		engineRun.Reset();
		engineStop.Reset();
		liftStart.Reset();
		liftEnd.Reset();
		dropStart.Reset();
		dropEnd.Reset();
	}

	/// <summary>
	/// Seven loops run in field order; a field whose sequence is empty adds nothing, and
	/// enumeration moves on to the next field.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs()
	{
		foreach (AudioClipLinkRef clipRef in engineStart.AllClipLinkRefs())
			yield return clipRef;
		foreach (AudioClipLinkRef clipRef in engineRun.AllClipLinkRefs())
			yield return clipRef;
		foreach (AudioClipLinkRef clipRef in engineStop.AllClipLinkRefs())
			yield return clipRef;
		foreach (AudioClipLinkRef clipRef in liftStart.AllClipLinkRefs())
			yield return clipRef;
		foreach (AudioClipLinkRef clipRef in liftEnd.AllClipLinkRefs())
			yield return clipRef;
		foreach (AudioClipLinkRef clipRef in dropStart.AllClipLinkRefs())
			yield return clipRef;
		foreach (AudioClipLinkRef clipRef in dropEnd.AllClipLinkRefs())
			yield return clipRef;
	}
}

/// <summary>
/// A single-field group like the first two classes, forwarding each call to its one field.
/// </summary>
[System.Serializable]
public class TowerBarrierSounds : ISoundGroup
{
	public SoundGroupOne open;

	public override void Retain()
	{
		open.Retain();
	}

	public override void Release()
	{
		open.Release();
	}

	public void PreloadPersistentSounds()
	{
		open.PreloadPersistentSounds();
	}

	public override void Reset()
	{
		open.Reset();
	}

	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs()
	{
		foreach (AudioClipLinkRef clipRef in open.AllClipLinkRefs())
			yield return clipRef;
	}
}
