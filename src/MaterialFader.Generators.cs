/*
 * Flattens the material arrays of all renderers into one lazy sequence, keeping its place between
 * MoveNext calls in rendererIndex and materialIndex.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;

public partial class MaterialFader
{
	internal sealed partial class MaterialGenerator
	{
		/// <summary>
		/// Yields every material of every renderer on the fader's object and its children.
		/// </summary>
		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<Material>, IEnumerator
		{
			internal MaterialFader fader;

			internal Renderer[] renderers;

			internal int rendererIndex;

			internal Material[] materials;

			internal int materialIndex;

			public Enumerator(MaterialFader fader)
			{
				this.fader = fader;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
					case 1:
						return false;
					case 2:
						// Resuming after a yield steps to the next material of the current array.
						materialIndex++;
						break;
					default:
						renderers = fader.GetComponentsInChildren<Renderer>();
						rendererIndex = 0;
						// The empty start array sends the first MoveNext straight into the loop
						// that fetches the first renderer's materials.
						materials = new Material[0];
						materialIndex = 0;
						break;
				}
				// Skips renderers without materials; with arrays of sizes 0 and 2, the first call
				// loads renderer 0, finds it empty, then loads renderer 1 and yields its material
				// 0.
				while (materialIndex >= materials.Length)
				{
					if (rendererIndex >= renderers.Length)
					{
						YieldDefault(1);
						return false;
					}
					// Reading Renderer.materials gives the renderer its own material instances, so
					// changing them leaves shared materials alone.
					materials = renderers[rendererIndex].materials;
					rendererIndex++;
					materialIndex = 0;
				}
				return Yield(2, materials[materialIndex]);
			}
		}
	}
}
