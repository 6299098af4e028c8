/*
 * Builds one AttractorPosition per attractor of the owner, each one only when MoveNext reaches it.
 * The array is read once, on the first call. Resuming from state 2 advances the index before the
 * bounds check, so an empty array ends at once and a third attractor yields at index 2.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;

public partial class AttractorResetter
{
	internal sealed partial class AttractorPositionGenerator
	{
		/// <summary>
		/// Yields a snapshot of each attractor's position, rotation and charge, in array order.
		/// </summary>
		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<AttractorPosition>, IEnumerator
		{
			internal AttractorResetter owner;

			internal Attractor[] attractors;

			internal int index;

			public Enumerator(AttractorResetter owner)
			{
				this.owner = owner;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
					case 1:
						return false;
					case 2:
						index++;
						break;
					default:
						attractors = owner.attractors;
						index = 0;
						break;
				}
				if (index < attractors.Length)
				{
					return Yield(2, new AttractorPosition(attractors[index]));
				}
				YieldDefault(1);
				return false;
			}
		}
	}
}
