/*
 * Turns the owner's _triggingTypes names into Type objects one at a time, in list order. The list
 * enumerator is taken on the first MoveNext and resumed from state 2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class BasicRainyArea
{
	internal sealed partial class TriggingTypeGenerator
	{
		/// <summary>
		/// Yields the Type named by each entry of _triggingTypes, in list order.
		/// </summary>
		[Serializable]
		internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<Type>, IEnumerator
		{
			internal BasicRainyArea owner;

			internal IEnumerator<string> names;

			public Enumerator(BasicRainyArea owner)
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
						break;
					default:
						names = owner._triggingTypes.GetEnumerator();
						break;
				}
				if (names.MoveNext())
				{
					// Type.GetType returns null for a name it cannot resolve, so that entry yields
					// null instead of being skipped.
					return Yield(2, Type.GetType(names.Current));
				}
				YieldDefault(1);
				return false;
			}
		}
	}
}
