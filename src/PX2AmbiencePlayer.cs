/*
 * Groups sound clips by game object kind, with each class holding one or more SoundGroupOne fields
 * and forwarding every lifecycle call to them. Retain, Release, PreloadPersistentSounds and Reset
 * each call the same-named method on every field in declaration order. AllClipLinkRefs chains the
 * fields' clip references into one lazy sequence. The classes are marked Serializable so their
 * fields can be filled from serialized data such as the Unity inspector. No field is created here,
 * so each must be assigned before any of these methods runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds seven sound groups, and every method walks them in the same fixed order, death through
/// fireKill. A new field must be added to all five methods, or that step will skip it.
/// </summary>
[Serializable]
public class ObjectFrequentSounds : ISoundGroup {
	public SoundGroupOne death;
	public SoundGroupOne fieldSmall;
	public SoundGroupOne fieldLarge;
	public SoundGroupOne trapLaserZap;
	public SoundGroupOne electricArc;
	public SoundGroupOne lava;
	public SoundGroupOne fireKill;
	/// <summary>
	/// Forwards to each group in turn; a null field throws NullReferenceException, and the groups
	/// after it are not retained.
	/// </summary>
	public override void Retain () {
		this.death.Retain();
		this.fieldSmall.Retain();
		this.fieldLarge.Retain();
		this.trapLaserZap.Retain();
		this.electricArc.Retain();
		this.lava.Retain();
		this.fireKill.Retain();
	}
	/// <summary>
	/// Visits exactly the fields Retain visits, so a Retain and Release pair calls each group once
	/// for each step.
	/// </summary>
	public override void Release () {
		this.death.Release();
		this.fieldSmall.Release();
		this.fieldLarge.Release();
		this.trapLaserZap.Release();
		this.electricArc.Release();
		this.lava.Release();
		this.fireKill.Release();
	}
	/// <summary>
	/// Not an override, unlike the other four methods, so callers need the concrete type rather
	/// than an ISoundGroup reference to reach it.
	/// </summary>
	public void PreloadPersistentSounds () {
		this.death.PreloadPersistentSounds();
		this.fieldSmall.PreloadPersistentSounds();
		this.fieldLarge.PreloadPersistentSounds();
		this.trapLaserZap.PreloadPersistentSounds();
		this.electricArc.PreloadPersistentSounds();
		this.lava.PreloadPersistentSounds();
		this.fireKill.PreloadPersistentSounds();
	}
	public override void Reset () {
		this.death.Reset();
		this.fieldSmall.Reset();
		this.fieldLarge.Reset();
		this.trapLaserZap.Reset();
		this.electricArc.Reset();
		this.lava.Reset();
		this.fireKill.Reset();
	}

	/// <summary>
	/// Runs lazily as a C# iterator: nothing is read until the caller enumerates, so a null field
	/// fails at that point rather than at the call. Output is concatenated in field order; if death
	/// yields two refs and fieldSmall one, the third item is fieldSmall's.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs () {
		foreach (AudioClipLinkRef clipLinkRef in this.death.AllClipLinkRefs()) {
			yield return clipLinkRef;
		}
		foreach (AudioClipLinkRef clipLinkRef in this.fieldSmall.AllClipLinkRefs()) {
			yield return clipLinkRef;
		}
		foreach (AudioClipLinkRef clipLinkRef in this.fieldLarge.AllClipLinkRefs()) {
			yield return clipLinkRef;
		}
		foreach (AudioClipLinkRef clipLinkRef in this.trapLaserZap.AllClipLinkRefs()) {
			yield return clipLinkRef;
		}
		foreach (AudioClipLinkRef clipLinkRef in this.electricArc.AllClipLinkRefs()) {
			yield return clipLinkRef;
		}
		foreach (AudioClipLinkRef clipLinkRef in this.lava.AllClipLinkRefs()) {
			yield return clipLinkRef;
		}
		foreach (AudioClipLinkRef clipLinkRef in this.fireKill.AllClipLinkRefs()) {
			yield return clipLinkRef;
		}
	}
}

/// <summary>
/// Single-field wrapper whose methods each forward straight to StatueLight; the classes below
/// follow the same one-field pattern.
/// </summary>
[Serializable]
public class StatueSounds : ISoundGroup {
	public SoundGroupOne StatueLight;
	public override void Retain () {
		this.StatueLight.Retain();
	}
	public override void Release () {
		this.StatueLight.Release();
	}
	public void PreloadPersistentSounds () {
		this.StatueLight.PreloadPersistentSounds();
	}
	public override void Reset () {
		this.StatueLight.Reset();
	}

	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs () {
		foreach (AudioClipLinkRef clipLinkRef in this.StatueLight.AllClipLinkRefs()) {
			yield return clipLinkRef;
		}
	}
}

/// <summary>
/// Same pattern as StatueSounds, with CourtyardGate as the only group.
/// </summary>
[Serializable]
public class GateSounds : ISoundGroup {
	public SoundGroupOne CourtyardGate;
	public override void Retain () {
		this.CourtyardGate.Retain();
	}
	public override void Release () {
		this.CourtyardGate.Release();
	}
	public void PreloadPersistentSounds () {
		this.CourtyardGate.PreloadPersistentSounds();
	}
	public override void Reset () {
		this.CourtyardGate.Reset();
	}

	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs () {
		foreach (AudioClipLinkRef clipLinkRef in this.CourtyardGate.AllClipLinkRefs()) {
			yield return clipLinkRef;
		}
	}
}

/// <summary>
/// Forwards every call to compactor alone.
/// </summary>
[Serializable]
public class CompactorSounds : ISoundGroup {
	public SoundGroupOne compactor;
	public override void Retain () {
		this.compactor.Retain();
	}
	public override void Release () {
		this.compactor.Release();
	}
	public void PreloadPersistentSounds () {
		this.compactor.PreloadPersistentSounds();
	}
	public override void Reset () {
		this.compactor.Reset();
	}

	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs () {
		foreach (AudioClipLinkRef clipLinkRef in this.compactor.AllClipLinkRefs()) {
			yield return clipLinkRef;
		}
	}
}

/// <summary>
/// Wraps one group, open, so AllClipLinkRefs yields exactly what open yields, in its order.
/// </summary>
[Serializable]
public class DoorSounds : ISoundGroup {
	public SoundGroupOne open;
	public override void Retain () {
		this.open.Retain();
	}
	public override void Release () {
		this.open.Release();
	}
	public void PreloadPersistentSounds () {
		this.open.PreloadPersistentSounds();
	}
	public override void Reset () {
		this.open.Reset();
	}

	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs () {
		foreach (AudioClipLinkRef clipLinkRef in this.open.AllClipLinkRefs()) {
			yield return clipLinkRef;
		}
	}
}

/// <summary>
/// Forwards every call to wheel alone.
/// </summary>
[Serializable]
public class WheelSounds : ISoundGroup {
	public SoundGroupOne wheel;
	public override void Retain () {
		this.wheel.Retain();
	}
	public override void Release () {
		this.wheel.Release();
	}
	public void PreloadPersistentSounds () {
		this.wheel.PreloadPersistentSounds();
	}
	public override void Reset () {
		this.wheel.Reset();
	}

	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs () {
		foreach (AudioClipLinkRef clipLinkRef in this.wheel.AllClipLinkRefs()) {
			yield return clipLinkRef;
		}
	}
}

/// <summary>
/// Forwards every call to catPurr alone.
/// </summary>
[Serializable]
public class CatSounds : ISoundGroup {
	public SoundGroupOne catPurr;
	public override void Retain () {
		this.catPurr.Retain();
	}
	public override void Release () {
		this.catPurr.Release();
	}
	public void PreloadPersistentSounds () {
		this.catPurr.PreloadPersistentSounds();
	}
	public override void Reset () {
		this.catPurr.Reset();
	}

	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs () {
		foreach (AudioClipLinkRef clipLinkRef in this.catPurr.AllClipLinkRefs()) {
			yield return clipLinkRef;
		}
	}
}

/// <summary>
/// Forwards every call to orbPickup alone.
/// </summary>
[Serializable]
public class OrbPickupSounds : ISoundGroup {
	public SoundGroupOne orbPickup;
	public override void Retain () {
		this.orbPickup.Retain();
	}
	public override void Release () {
		this.orbPickup.Release();
	}
	public void PreloadPersistentSounds () {
		this.orbPickup.PreloadPersistentSounds();
	}
	public override void Reset () {
		this.orbPickup.Reset();
	}

	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs () {
		foreach (AudioClipLinkRef clipLinkRef in this.orbPickup.AllClipLinkRefs()) {
			yield return clipLinkRef;
		}
	}
}

/// <summary>
/// Forwards every call to activateButton alone.
/// </summary>
[Serializable]
public class SpringButtonSounds : ISoundGroup {
	public SoundGroupOne activateButton;
	public override void Retain () {
		this.activateButton.Retain();
	}
	public override void Release () {
		this.activateButton.Release();
	}
	public void PreloadPersistentSounds () {
		this.activateButton.PreloadPersistentSounds();
	}
	public override void Reset () {
		this.activateButton.Reset();
	}

	/// <summary>
	/// Re-yields each ref rather than returning the inner sequence, which keeps this method a
	/// deferred iterator like the others.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs () {
		foreach (AudioClipLinkRef clipLinkRef in this.activateButton.AllClipLinkRefs()) {
			yield return clipLinkRef;
		}
	}
}
