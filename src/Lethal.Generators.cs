/*
 * Walks lethal.triggingTypes one name per MoveNext, keeping its place in the names enumerator
 * between calls; _state 0 opens the list, 2 resumes it, and 1 marks the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;

public partial class Lethal
{
	internal sealed partial class TriggingTypeGenerator
	{
		/// <summary>
		/// Yields the Type named by each entry of triggingTypes, in list order.
		/// </summary>
		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<Type>, IEnumerator
		{
			internal Lethal lethal;

			internal IEnumerator<string> names;

			public Enumerator(Lethal lethal)
			{
				this.lethal = lethal;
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
						// Type.GetType gives null for a name it cannot resolve, so the sequence
						// may hold nulls.
						names = lethal.triggingTypes.GetEnumerator();
						break;
				}
				if (names.MoveNext())
				{
					return Yield(2, Type.GetType(names.Current));
				}
				// Further MoveNext calls land in case 1 and return false.
				YieldDefault(1);
				return false;
			}
		}
	}
}
