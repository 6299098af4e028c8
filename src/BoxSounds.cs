/*
 * Bundles twenty-one sound groups behind one ISoundGroup object: twelve polarized charge groups in
 * receive, maintain and loose sets of four sizes each, one radio group, and eight impact groups
 * split between player and ground. Retain, Release, PreloadPersistentSounds and Reset each forward
 * the same call to every field in one fixed declaration order. AllClipLinkRefs chains the groups'
 * clip references in that same order. The class keeps no state of its own beyond these serialized
 * references.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// If any field is null, each forwarding method below throws NullReferenceException at that field,
/// after every field before it has already been handled.
/// </summary>
[System.Serializable]
public class BoxSounds : ISoundGroup {
	/// <summary>
	/// Adding a size or a set here means adding the new field to all five methods below; otherwise
	/// it is never retained, released, preloaded, reset or listed.
	/// </summary>
	public SoundGroupPolarized receiveSmallCharge;
	public SoundGroupPolarized receiveMediumCharge;
	public SoundGroupPolarized receiveLargeCharge;
	public SoundGroupPolarized receiveLongCharge;
	
	public SoundGroupPolarized maintainSmallCharge;
	public SoundGroupPolarized maintainMediumCharge;
	public SoundGroupPolarized maintainLargeCharge;
	public SoundGroupPolarized maintainLongCharge;
	
	public SoundGroupPolarized looseSmallCharge;
	public SoundGroupPolarized looseMediumCharge;
	public SoundGroupPolarized looseLargeCharge;
	public SoundGroupPolarized looseLongCharge;
	
	/// <summary>
	/// radio is the only group outside the size-based sets, and every method visits it between the
	/// loose charge groups and the impact groups.
	/// </summary>
	public SoundGroupMany radio;
	
	/// <summary>
	/// The impact groups are SoundGroupMany like radio, not polarized, but they follow the same
	/// Small, Medium, Large, Long size order as the charge sets.
	/// </summary>
	public SoundGroupMany impactPlayerSmall;
	public SoundGroupMany impactPlayerMedium;
	public SoundGroupMany impactPlayerLarge;
	public SoundGroupMany impactPlayerLong;
	
	public SoundGroupMany impactGroundSmall;
	public SoundGroupMany impactGroundMedium;
	public SoundGroupMany impactGroundLarge;
	public SoundGroupMany impactGroundLong;
	
	/// <summary>
	/// Release below visits exactly the same fields in the same order, so each group retained here
	/// is also released there.
	/// </summary>
	public override void Retain() {
		receiveSmallCharge.Retain();
		receiveMediumCharge.Retain();
		receiveLargeCharge.Retain();
		receiveLongCharge.Retain();
		
		maintainSmallCharge.Retain();
		maintainMediumCharge.Retain();
		maintainLargeCharge.Retain();
		maintainLongCharge.Retain();
		
		looseSmallCharge.Retain();
		looseMediumCharge.Retain();
		looseLargeCharge.Retain();
		looseLongCharge.Retain();
		
		radio.Retain();
		
		impactPlayerSmall.Retain();
		impactPlayerMedium.Retain();
		impactPlayerLarge.Retain();
		impactPlayerLong.Retain();
		
		impactGroundSmall.Retain();
		impactGroundMedium.Retain();
		impactGroundLarge.Retain();
		impactGroundLong.Retain();
	}
	
	/// <summary>
	/// Release must cover the same fields as Retain; a group missing from either list is handled on
	/// only one side.
	/// </summary>
	public override void Release() {
		receiveSmallCharge.Release();
		receiveMediumCharge.Release();
		receiveLargeCharge.Release();
		receiveLongCharge.Release();
		
		maintainSmallCharge.Release();
		maintainMediumCharge.Release();
		maintainLargeCharge.Release();
		maintainLongCharge.Release();
		
		looseSmallCharge.Release();
		looseMediumCharge.Release();
		looseLargeCharge.Release();
		looseLongCharge.Release();
		
		radio.Release();
		
		impactPlayerSmall.Release();
		impactPlayerMedium.Release();
		impactPlayerLarge.Release();
		impactPlayerLong.Release();
		
		impactGroundSmall.Release();
		impactGroundMedium.Release();
		impactGroundLarge.Release();
		impactGroundLong.Release();
	}

	/// <summary>
	/// Unlike the other four methods, this one is not an override, so it is not dispatched through
	/// the ISoundGroup base; callers need a BoxSounds-typed reference to reach it.
	/// </summary>
	public void PreloadPersistentSounds() {
		receiveSmallCharge.PreloadPersistentSounds();
		receiveMediumCharge.PreloadPersistentSounds();
		receiveLargeCharge.PreloadPersistentSounds();
		receiveLongCharge.PreloadPersistentSounds();
		
		maintainSmallCharge.PreloadPersistentSounds();
		maintainMediumCharge.PreloadPersistentSounds();
		maintainLargeCharge.PreloadPersistentSounds();
		maintainLongCharge.PreloadPersistentSounds();
		
		looseSmallCharge.PreloadPersistentSounds();
		looseMediumCharge.PreloadPersistentSounds();
		looseLargeCharge.PreloadPersistentSounds();
		looseLongCharge.PreloadPersistentSounds();
		
		radio.PreloadPersistentSounds();
		
		impactPlayerSmall.PreloadPersistentSounds();
		impactPlayerMedium.PreloadPersistentSounds();
		impactPlayerLarge.PreloadPersistentSounds();
		impactPlayerLong.PreloadPersistentSounds();
		
		impactGroundSmall.PreloadPersistentSounds();
		impactGroundMedium.PreloadPersistentSounds();
		impactGroundLarge.PreloadPersistentSounds();
		impactGroundLong.PreloadPersistentSounds();
	}
	
	/// <summary>
	/// Reset forwards to each group in the same order as Retain and Release.
	/// </summary>
	public override void Reset() {
		receiveSmallCharge.Reset();
		receiveMediumCharge.Reset();
		receiveLargeCharge.Reset();
		receiveLongCharge.Reset();
		
		maintainSmallCharge.Reset();
		maintainMediumCharge.Reset();
		maintainLargeCharge.Reset();
		maintainLongCharge.Reset();
		
		looseSmallCharge.Reset();
		looseMediumCharge.Reset();
		looseLargeCharge.Reset();
		looseLongCharge.Reset();
		
		radio.Reset();
		
		impactPlayerSmall.Reset();
		impactPlayerMedium.Reset();
		impactPlayerLarge.Reset();
		impactPlayerLong.Reset();
		
		impactGroundSmall.Reset();
		impactGroundMedium.Reset();
		impactGroundLarge.Reset();
		impactGroundLong.Reset();
	}

	/// <summary>
	/// This is an iterator, so nothing runs until it is enumerated, and each group's
	/// AllClipLinkRefs is called only when enumeration reaches it. References are yielded group by
	/// group in field order with no de-duplication, so a clip linked from two groups appears twice.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
		foreach (AudioClipLinkRef __item in receiveSmallCharge.AllClipLinkRefs()) {
			yield return (__item);
		}
		foreach (AudioClipLinkRef __item in receiveMediumCharge.AllClipLinkRefs()) {
			yield return (__item);
		}
		foreach (AudioClipLinkRef __item in receiveLargeCharge.AllClipLinkRefs()) {
			yield return (__item);
		}
		foreach (AudioClipLinkRef __item in receiveLongCharge.AllClipLinkRefs()) {
			yield return (__item);
		}
		foreach (AudioClipLinkRef __item in maintainSmallCharge.AllClipLinkRefs()) {
			yield return (__item);
		}
		foreach (AudioClipLinkRef __item in maintainMediumCharge.AllClipLinkRefs()) {
			yield return (__item);
		}
		foreach (AudioClipLinkRef __item in maintainLargeCharge.AllClipLinkRefs()) {
			yield return (__item);
		}
		foreach (AudioClipLinkRef __item in maintainLongCharge.AllClipLinkRefs()) {
			yield return (__item);
		}
		foreach (AudioClipLinkRef __item in looseSmallCharge.AllClipLinkRefs()) {
			yield return (__item);
		}
		foreach (AudioClipLinkRef __item in looseMediumCharge.AllClipLinkRefs()) {
			yield return (__item);
		}
		foreach (AudioClipLinkRef __item in looseLargeCharge.AllClipLinkRefs()) {
			yield return (__item);
		}
		foreach (AudioClipLinkRef __item in looseLongCharge.AllClipLinkRefs()) {
			yield return (__item);
		}
		foreach (AudioClipLinkRef __item in radio.AllClipLinkRefs()) {
			yield return (__item);
		}
		foreach (AudioClipLinkRef __item in impactPlayerSmall.AllClipLinkRefs()) {
			yield return (__item);
		}
		foreach (AudioClipLinkRef __item in impactPlayerMedium.AllClipLinkRefs()) {
			yield return (__item);
		}
		foreach (AudioClipLinkRef __item in impactPlayerLarge.AllClipLinkRefs()) {
			yield return (__item);
		}
		foreach (AudioClipLinkRef __item in impactPlayerLong.AllClipLinkRefs()) {
			yield return (__item);
		}
		foreach (AudioClipLinkRef __item in impactGroundSmall.AllClipLinkRefs()) {
			yield return (__item);
		}
		foreach (AudioClipLinkRef __item in impactGroundMedium.AllClipLinkRefs()) {
			yield return (__item);
		}
		foreach (AudioClipLinkRef __item in impactGroundLarge.AllClipLinkRefs()) {
			yield return (__item);
		}
		foreach (AudioClipLinkRef __item in impactGroundLong.AllClipLinkRefs()) {
			yield return (__item);
		}
	}
}
