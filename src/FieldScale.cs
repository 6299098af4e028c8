/*
 * Keeps the texture tiling of the ring and swirl materials in step with this object's local scale,
 * and is meant to run only in the editor. Each renderer's shared material is first made exclusive
 * through a static registry and then cached per group. UpdateMaterials writes each cached
 * material's mainTextureScale from the live scale and the group's multipliers. The caches must
 * exist before UpdateMaterials runs, so Awake duplicates, rebuilds both caches and only then
 * updates.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[ExecuteInEditMode]
public class FieldScale : MonoBehaviour {
	public GameObject[] rings;
	public GameObject[] swirls;
	public FieldTiling ringsXTiling;
	public FieldTiling ringsYTiling;
	public FieldTiling swirlsXTiling;
	public FieldTiling swirlsYTiling;
	public Vector2 ringsMultiFactor = new Vector2(1f, 1f);
	public Vector2 swirlsMultiFactor = new Vector2(1f, 1f);

	private Material[] ringsMats;
	private Material[] swirlsMats;

	/// <summary>
	/// Shared by every FieldScale: a material already listed here is claimed, so the next claimant
	/// gets its own copy. Only the keys matter, and every stored value is true.
	/// </summary>
	[System.NonSerialized]
	static Dictionary<Material,bool> ownedMaterials = new Dictionary<Material,bool>();

	/// <summary>
	/// These record the values as of the last rebuild, and the getters below return these recorded
	/// values, not the live ones.
	/// </summary>
	[SerializeField, HideInInspector]
	int oldRingCount;
	[SerializeField, HideInInspector]
	int oldSwirlCount;

	[SerializeField, HideInInspector]
	Vector3 oldLocalScale;
	[SerializeField, HideInInspector]
	Vector2 oldRingsMultiFactor;
	[SerializeField, HideInInspector]
	Vector2 oldSwirlsMultiFactor;
	
	public int RingCount() { return oldRingCount; }
	public int SwirlCount() { return oldSwirlCount; }
	public Vector3 AppliedLocalScale() { return oldLocalScale; }
	public Vector2 RingsMultiFactor() { return oldRingsMultiFactor; }
	public Vector2 SwirlsMultiFactor() { return oldSwirlsMultiFactor; }

	public void Awake() {
		if (!Application.isEditor) // we actually never want to run this script in a shipped game
		    Destroy(this);
		if(!Application.isPlaying) // update materials on load in the editor
		{
			DuplicateMaterials();
			RebuildRingMaterialCaches();
			RebuildSwirlMaterialCaches();
			UpdateMaterials();
		}
	}

	public void DuplicateMaterials() {
		DuplicateMaterials(rings);
		DuplicateMaterials(swirls);
	}

	/// <summary>
	/// Claims each renderer's shared material. If it is already claimed, by another FieldScale or
	/// by an earlier entry in this loop, a copy replaces it. For example, two rings sharing one
	/// material leave the first ring on the original and give the second ring a copy.
	/// </summary>
	public void DuplicateMaterials(GameObject[] gameObjects) {
		for(int i = 0; i < gameObjects.Length; i++)
		{
			Renderer rend = gameObjects[i].GetComponent(typeof(Renderer)) as Renderer;
			Material shared = rend.sharedMaterial;
			
			if (ownedMaterials.ContainsKey (shared)) {
				Material mat = new Material(shared);
				ownedMaterials[mat] = true;
				rend.sharedMaterial = mat;
			} else {
				ownedMaterials[shared] = true;
			}
		}
	}

	public delegate bool IsAsset(Material material);

	public void DuplicateAssetMaterials(IsAsset isAsset) {
		DuplicateAssetMaterials(rings, isAsset);
		DuplicateAssetMaterials(swirls, isAsset);
	}

	/// <summary>
	/// Skips the registry and copies every material the predicate accepts, registering only the
	/// copy.
	/// </summary>
	public void DuplicateAssetMaterials(GameObject[] gameObjects, IsAsset isAsset) {
		for(int i = 0; i < gameObjects.Length; i++)
		{
			Renderer rend = gameObjects[i].GetComponent(typeof(Renderer)) as Renderer;
			Material shared = rend.sharedMaterial;
			
			if (isAsset(shared)) {
				Material mat = new Material(shared);
				ownedMaterials[mat] = true;
				rend.sharedMaterial = mat;
			}
		}
	}

	/// <summary>
	/// Caches shared materials by index, and a ring without a Renderer leaves a null slot. Call it
	/// again after rings or its materials change, because tiling is written only to the cached
	/// references.
	/// </summary>
	public void RebuildRingMaterialCaches() {
		oldRingCount = rings.Length;
		ringsMats = new Material[oldRingCount];
		for(int i = 0; i < oldRingCount; i++)
		{
			Renderer rend = rings[i].GetComponent(typeof(Renderer)) as Renderer;
			if(rend)
				ringsMats[i] = rend.sharedMaterial;
		}
	}

	/// <summary>
	/// Same as the ring version, but for swirls.
	/// </summary>
	public void RebuildSwirlMaterialCaches() {
		oldSwirlCount = swirls.Length;
		swirlsMats = new Material[oldSwirlCount];
		for(int i = 0; i < oldSwirlCount; i++)
		{
			Renderer rend = swirls[i].GetComponent(typeof(Renderer)) as Renderer;
			if(rend)
				swirlsMats[i] = rend.sharedMaterial;
		}
	}

	/// <summary>
	/// Records the current value, then reapplies tiling, which itself reads the live scale and
	/// factors.
	/// </summary>
	public void RebuildFromLocalScale () {
		oldLocalScale = transform.localScale;
		UpdateMaterials();
	}

	public void RebuildRingsMultiFactor () {
		oldRingsMultiFactor = ringsMultiFactor;
		UpdateMaterials();
	}
	public void RebuildSwirlsMultiFactor () {
		oldSwirlsMultiFactor = swirlsMultiFactor;
		UpdateMaterials();
	}

	/// <summary>
	/// Each switch sets one axis for one group and reads back the material's scale so the other
	/// axis survives. A setting that matches neither case leaves that axis unchanged.
	/// </summary>
	public void UpdateMaterials () {
		switch (ringsXTiling) {
		case FieldTiling.Proportional: {
			for(int i = 0; i < ringsMats.Length; i++) {
				// For example, localScale.x = 4 with a factor of 0.5 gives a tiling of 2.
				float v = transform.localScale.x * ringsMultiFactor.x;
				Vector2 offset = ringsMats[i].mainTextureScale;
				ringsMats[i].mainTextureScale = offset = new Vector2(v, offset.y);
			}
		}
			break;
		case FieldTiling.InverseProportional: {
			for(int i = 0; i < ringsMats.Length; i++) {
				// This evaluates as (1 / scale) * factor, so scale 4 and factor 0.5 give 0.125,
				// and a zero scale gives infinity.
				float v = 1f / transform.localScale.x * ringsMultiFactor.x;
				Vector2 offset = ringsMats[i].mainTextureScale;
				ringsMats[i].mainTextureScale = offset = new Vector2(v, offset.y);
			}
		}
			break;
		}

		switch (swirlsXTiling) {
		case FieldTiling.Proportional: {
			for(int i = 0; i < swirlsMats.Length; i++) {
				float v = transform.localScale.x * swirlsMultiFactor.x;
				Vector2 offset = swirlsMats[i].mainTextureScale;
				swirlsMats[i].mainTextureScale = offset = new Vector2(v, offset.y);
			}
		}
			break;
		case FieldTiling.InverseProportional: {
			for(int i = 0; i < swirlsMats.Length; i++) {
				float v = 1f / transform.localScale.x * swirlsMultiFactor.x;
				Vector2 offset = swirlsMats[i].mainTextureScale;
				swirlsMats[i].mainTextureScale = offset = new Vector2(v, offset.y);
			}
		}
			break;
		}

		switch (ringsYTiling) {
		case FieldTiling.Proportional: {
			for(int i = 0; i < ringsMats.Length; i++) {
				float v = transform.localScale.y * ringsMultiFactor.y;
				Vector2 offset = ringsMats[i].mainTextureScale;
				ringsMats[i].mainTextureScale = offset = new Vector2(offset.x, v);
			}
		}
			break;
		case FieldTiling.InverseProportional: {
			for(int i = 0; i < ringsMats.Length; i++) {
				float v = 1f / transform.localScale.y * ringsMultiFactor.y;
				Vector2 offset = ringsMats[i].mainTextureScale;
				ringsMats[i].mainTextureScale = offset = new Vector2(offset.x, v);
			}
		}
			break;
		}

		switch (swirlsYTiling) {
		case FieldTiling.Proportional: {
			for(int i = 0; i < swirlsMats.Length; i++) {
				float v = transform.localScale.y * swirlsMultiFactor.y;
				Vector2 offset = swirlsMats[i].mainTextureScale;
				swirlsMats[i].mainTextureScale = offset = new Vector2(offset.x, v);
			}
		}
			break;
		case FieldTiling.InverseProportional: {
			for(int i = 0; i < swirlsMats.Length; i++) {
				float v = 1f / transform.localScale.y * swirlsMultiFactor.y;
				Vector2 offset = swirlsMats[i].mainTextureScale;
				swirlsMats[i].mainTextureScale = offset = new Vector2(offset.x, v);
			}
		}
			break;
		}
	}
}
