/*
 * Groups a break_loose and an impact sound group, forwarding each lifecycle call to both in that
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FlowerBoxPlatformSounds : ISoundGroup {
	public SoundGroupMany break_loose;
	public SoundGroupMany impact;
	
	public override void Retain() {
		break_loose.Retain();
		impact.Retain();
	}
	
	public override void Release() {
		break_loose.Release();
		impact.Release();
	}

	public void PreloadPersistentSounds() {
		break_loose.PreloadPersistentSounds();
		impact.PreloadPersistentSounds();
	}
	
	public override void Reset() {
		break_loose.Reset();
		impact.Reset();
	}

	/// <summary>
	/// Lazily yields break_loose's references, then impact's, without removing duplicates.
	/// </summary>
	public override IEnumerable<AudioClipLinkRef> AllClipLinkRefs() {
		foreach (AudioClipLinkRef __item in break_loose.AllClipLinkRefs()) {
			yield return (__item);
		}
		foreach (AudioClipLinkRef __item in impact.AllClipLinkRefs()) {
			yield return (__item);
		}
	}
}
