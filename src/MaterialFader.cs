/*
 * Applies one alpha value to the materials gathered in Awake by enumerating MaterialGenerator over
 * this component. Update writes alpha into each material's colour only when it differs from the
 * last value written. Both values start at 1, so nothing is written until alpha changes; setting
 * it to 0.5, for example, rewrites every material once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public partial class MaterialFader : MonoBehaviour
{
	public float alpha;

	private float oldAlpha;

	private Material[] materials;

	public MaterialFader()
	{
		alpha = 1f;
		oldAlpha = 1f;
	}

	public void Awake()
	{
		materials = (Material[])Builtins.array(typeof(Material), new MaterialGenerator(this));
	}

	public void Update()
	{
		if (oldAlpha != alpha)
		{
			oldAlpha = alpha;
			int n = 0;
			Material[] allMaterials = materials;
			for (int c = allMaterials.Length; n < c; n = checked(n + 1))
			{
				Color fadedColor = allMaterials[n].color;
				fadedColor.a = alpha;
				Material material = allMaterials[n];
				Color newColor = allMaterials[n].color;
				newColor.a = fadedColor.a;
				material.color = newColor;
			}
		}
	}

	[Serializable]
	internal sealed partial class MaterialGenerator : GenericGenerator<Material>
	{
		internal MaterialFader fader;

		public MaterialGenerator(MaterialFader owner)
		{
			fader = owner;
		}

		public override IEnumerator<Material> GetEnumerator()
		{
			return new Enumerator(fader);
		}
	}
}
