/*
 * Bundles the orb's sounds into one serializable set of 25 groups, 19 SoundGroupOneFadeAble and 6
 * SoundGroupMany, so callers can handle them as a single ISoundGroup. Each of the five methods
 * visits every field in the same declaration order and forwards the call of the same name. The
 * class holds no state beyond those references. A field added here but missing from any of the
 * five methods is skipped by that method.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The attribute lets Unity serialize the public group fields, which is how they get their values;
/// nothing in this class assigns them.
/// </summary>
[System.Serializable]
public class OrbSounds : ISoundGroup 
{
	/// <summary>
	/// The nineteen SoundGroupOneFadeAble fields, WakeUp through smokeBottomOlegSceneWoosh, are
	/// visited first by every method, in this order.
	/// </summary>
	public SoundGroupOneFadeAble WakeUp;
	public SoundGroupOneFadeAble beam;
	public SoundGroupOneFadeAble electricalExplosion;
	public SoundGroupOneFadeAble floorKillfieldCharge;
	public SoundGroupOneFadeAble floorKillfieldOff; 
	public SoundGroupOneFadeAble frameRotateLoop; 
	public SoundGroupOneFadeAble frameRotateStop; 
	public SoundGroupOneFadeAble armsMove;
	public SoundGroupOneFadeAble superBeam;
	public SoundGroupOneFadeAble superBeamChargeUp;
	public SoundGroupOneFadeAble eyelidsOpen;
	public SoundGroupOneFadeAble eyelidsClose;
	public SoundGroupOneFadeAble irisRotate;
	public SoundGroupOneFadeAble breakFloor;
	public SoundGroupOneFadeAble finalSmashIntoTower;
	public SoundGroupOneFadeAble spinningAttack;
	public SoundGroupOneFadeAble spinningPiecesFallOff;
	public SoundGroupOneFadeAble damagePssh;
	public SoundGroupOneFadeAble smokeBottomOlegSceneWoosh;

	/// <summary>
	/// The six SoundGroupMany fields follow the fade-able ones in every method, so their clip
	/// references come last in AllClipLinkRefs.
	/// </summary>
	public SoundGroupMany eyeTwitch;
	public SoundGroupMany gettingDamaged;
	public SoundGroupMany eyeShieldExplode;
	public SoundGroupMany magnetTurnOn;
	public SoundGroupMany orbFalllingCrash;
	public SoundGroupMany eyeShieldRumble;
	
	/// <summary>
	/// Forwards Retain to all 25 groups; a null field throws a NullReferenceException at that
	/// point, after the groups before it have already been retained.
	/// </summary>
	override public void Retain()
	{
		WakeUp.Retain();
		beam.Retain();
		electricalExplosion.Retain();
		floorKillfieldCharge.Retain();
		floorKillfieldOff.Retain();
		frameRotateLoop.Retain();
		frameRotateStop.Retain();
		armsMove.Retain();
		superBeam.Retain();
		superBeamChargeUp.Retain();
		eyelidsOpen.Retain();
		eyelidsClose.Retain();
		irisRotate.Retain();
		breakFloor.Retain();
		finalSmashIntoTower.Retain();	
		spinningAttack.Retain();
		spinningPiecesFallOff.Retain();
		damagePssh.Retain();
		smokeBottomOlegSceneWoosh.Retain();
		eyeTwitch.Retain();
		gettingDamaged.Retain();
		eyeShieldExplode.Retain();
		magnetTurnOn.Retain();
		orbFalllingCrash.Retain();
		eyeShieldRumble.Retain();
	}

	/// <summary>
	/// Forwards Release to the same 25 groups in the same order as Retain, not reversed; keep the
	/// two lists matching so every retained group also gets released.
	/// </summary>
	override public void Release()
	{
		WakeUp.Release();
		beam.Release();
		electricalExplosion.Release();
		floorKillfieldCharge.Release();
		floorKillfieldOff.Release();
		frameRotateLoop.Release();
		frameRotateStop.Release();
		armsMove.Release();
		superBeam.Release();
		superBeamChargeUp.Release();
		eyelidsOpen.Release();
		eyelidsClose.Release();
		irisRotate.Release();
		breakFloor.Release();
		finalSmashIntoTower.Release();
		spinningAttack.Release();
		spinningPiecesFallOff.Release();
		damagePssh.Release();
		smokeBottomOlegSceneWoosh.Release();
		eyeTwitch.Release();
		gettingDamaged.Release();
		eyeShieldExplode.Release();
		magnetTurnOn.Release();
		orbFalllingCrash.Release();
		eyeShieldRumble.Release();
	}

	/// <summary>
	/// Declared without override, unlike the other four methods, so a call made through an
	/// ISoundGroup reference does not dispatch here; it forwards the preload to every group.
	/// </summary>
	public void PreloadPersistentSounds()
	{
		WakeUp.PreloadPersistentSounds();
		beam.PreloadPersistentSounds();
		electricalExplosion.PreloadPersistentSounds();
		floorKillfieldCharge.PreloadPersistentSounds();
		floorKillfieldOff.PreloadPersistentSounds();
		frameRotateLoop.PreloadPersistentSounds();
		frameRotateStop.PreloadPersistentSounds();
		armsMove.PreloadPersistentSounds();
		superBeam.PreloadPersistentSounds();
		superBeamChargeUp.PreloadPersistentSounds();
		eyelidsOpen.PreloadPersistentSounds();
		eyelidsClose.PreloadPersistentSounds();
		irisRotate.PreloadPersistentSounds();
		breakFloor.PreloadPersistentSounds();
		finalSmashIntoTower.PreloadPersistentSounds();
		spinningAttack.PreloadPersistentSounds();
		spinningPiecesFallOff.PreloadPersistentSounds();
		damagePssh.PreloadPersistentSounds();
		smokeBottomOlegSceneWoosh.PreloadPersistentSounds();
		eyeTwitch.PreloadPersistentSounds();
		gettingDamaged.PreloadPersistentSounds();
		eyeShieldExplode.PreloadPersistentSounds();
		magnetTurnOn.PreloadPersistentSounds();
		orbFalllingCrash.PreloadPersistentSounds();
		eyeShieldRumble.PreloadPersistentSounds();
	}

	/// <summary>
	/// Resets each of the 25 groups in declaration order; this method itself calls neither Retain
	/// nor Release.
	/// </summary>
	override public void Reset()
	{
		WakeUp.Reset();
		beam.Reset();
		electricalExplosion.Reset();
		floorKillfieldCharge.Reset();
		floorKillfieldOff.Reset();
		frameRotateLoop.Reset();
		frameRotateStop.Reset();
		armsMove.Reset();
		superBeam.Reset();
		superBeamChargeUp.Reset();
		eyelidsOpen.Reset();
		eyelidsClose.Reset();
		irisRotate.Reset();
		breakFloor.Reset();
		finalSmashIntoTower.Reset();
		spinningAttack.Reset();
		spinningPiecesFallOff.Reset();
		damagePssh.Reset();
		smokeBottomOlegSceneWoosh.Reset();
		eyeTwitch.Reset();
		gettingDamaged.Reset();
		eyeShieldExplode.Reset();
		magnetTurnOn.Reset();
		orbFalllingCrash.Reset();
		eyeShieldRumble.Reset();
	}

	/// <summary>
	/// As an iterator, it asks no child for its references until the caller enumerates, and it
	/// yields each child's sequence in full before starting the next, from WakeUp to
	/// eyeShieldRumble. For example, if WakeUp yields two links and beam yields one, the caller
	/// sees both WakeUp links and then beam's. Duplicates across groups are passed through as is.
	/// </summary>
	override public IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
		foreach (var acl in WakeUp.AllClipLinkRefs())
			yield return acl;
		foreach (var acl in beam.AllClipLinkRefs())
			yield return acl;
		foreach (var acl in electricalExplosion.AllClipLinkRefs())
			yield return acl;
		foreach (var acl in floorKillfieldCharge.AllClipLinkRefs())
			yield return acl;
		foreach (var acl in floorKillfieldOff.AllClipLinkRefs())
			yield return acl;
		foreach (var acl in frameRotateLoop.AllClipLinkRefs())
			yield return acl;
		foreach (var acl in frameRotateStop.AllClipLinkRefs())
			yield return acl;
		foreach (var acl in armsMove.AllClipLinkRefs())
			yield return acl;
		foreach (var acl in superBeam.AllClipLinkRefs())
			yield return acl;
		foreach (var acl in superBeamChargeUp.AllClipLinkRefs())
			yield return acl;
		foreach (var acl in eyelidsOpen.AllClipLinkRefs())
			yield return acl;
		foreach (var acl in eyelidsClose.AllClipLinkRefs())
			yield return acl;
		foreach (var acl in irisRotate.AllClipLinkRefs())
			yield return acl;
		foreach (var acl in breakFloor.AllClipLinkRefs())
			yield return acl;
		foreach (var acl in finalSmashIntoTower.AllClipLinkRefs())
			yield return acl;
		foreach (var acl in spinningAttack.AllClipLinkRefs())
			yield return acl;
		foreach (var acl in spinningPiecesFallOff.AllClipLinkRefs())
			yield return acl;
		foreach (var acl in damagePssh.AllClipLinkRefs())
			yield return acl;
		foreach (var acl in smokeBottomOlegSceneWoosh.AllClipLinkRefs())
			yield return acl;
		foreach (var acl in eyeTwitch.AllClipLinkRefs())
			yield return acl;
		foreach (var acl in gettingDamaged.AllClipLinkRefs())
			yield return acl;
		foreach (var acl in eyeShieldExplode.AllClipLinkRefs())
			yield return acl;
		foreach (var acl in magnetTurnOn.AllClipLinkRefs())
			yield return acl;
		foreach (var acl in orbFalllingCrash.AllClipLinkRefs())
			yield return acl;
		// The sequence ends after eyeShieldRumble, the last field; there is no explicit yield
		// break because reaching the end of an iterator also ends it.
		foreach (var acl in eyeShieldRumble.AllClipLinkRefs())
			yield return acl;
	}
}
