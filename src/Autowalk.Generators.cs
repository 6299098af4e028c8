using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;

public partial class Autowalk
{
	internal sealed partial class BeltTransformGenerator
	{
		/// <summary>
		/// Yields the children that are belt pieces (those with a rigidbody), in child order, so
		/// the i-th transform and the i-th rigidbody from BeltRigidbodyGenerator are one piece.
		/// </summary>
		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<Transform>, IEnumerator
		{
			internal BeltChildren beltChildren;

			internal int index;

			public Enumerator(BeltChildren beltChildren)
			{
				this.beltChildren = beltChildren;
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
						index = 0;
						break;
				}
				Transform[] children = beltChildren.children;
				while (index < children.Length)
				{
					if (children[index].rigidbody)
					{
						return Yield(2, children[index]);
					}
					index++;
				}
				YieldDefault(1);
				return false;
			}
		}
	}

	internal sealed partial class BeltRigidbodyGenerator
	{
		/// <summary>
		/// Yields the rigidbody of each belt piece, in child order.
		/// </summary>
		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<Rigidbody>, IEnumerator
		{
			internal BeltChildren beltChildren;

			internal int index;

			public Enumerator(BeltChildren beltChildren)
			{
				this.beltChildren = beltChildren;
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
						index = 0;
						break;
				}
				Transform[] children = beltChildren.children;
				while (index < children.Length)
				{
					Rigidbody rigidbody = children[index].rigidbody;
					if (rigidbody)
					{
						return Yield(2, rigidbody);
					}
					index++;
				}
				YieldDefault(1);
				return false;
			}
		}
	}
}
