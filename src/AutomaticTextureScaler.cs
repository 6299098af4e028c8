/*
 * In the editor, gives the object its own copy of its material, then keeps the main texture tiling
 * equal to its rounded local x and y scale times scaleMultiplier.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[Serializable]
public class AutomaticTextureScaler : MonoBehaviour
{
	public float scaleMultiplier;

	public virtual void Awake()
	{
		// The copy is made only outside play mode, so tiling edits go to this object's own
		// material.
		if (!Application.isPlaying)
		{
			DuplicateMaterial();
		}
	}

	public virtual void DuplicateMaterial()
	{
		Renderer component = gameObject.GetComponent<Renderer>();
		Material source = component.sharedMaterial;
		Material material3 = new Material(source);
		component.sharedMaterial = material3;
	}

	public virtual void Update()
	{
		// Scales are rounded first; a scale of 2.4 with a multiplier of 0.5 gives a tiling of 2 ×
		// 0.5 = 1.
		float x = Mathf.Round(transform.localScale.x) * scaleMultiplier;
		float y = Mathf.Round(transform.localScale.y) * scaleMultiplier;
		((Component)this).renderer.sharedMaterial.SetTextureScale("_MainTex", new Vector2(x, y));
	}
}
