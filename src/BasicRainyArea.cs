/*
 * A box trigger area whose triggingTypes array is built in Awake by TriggingTypeGenerator over
 * this component. The serialized _triggingTypes list defaults to three names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[Serializable]
public partial class BasicRainyArea : BasicTriggerArea
{
	/// <summary>
	/// Serialized, so each instance can edit its list in the inspector.
	/// </summary>
	public List<string> _triggingTypes = new List<string>(new string[3] { "RainyAnimation", "Player", "Predator" });

	public override void Awake()
	{
		triggingTypes = (Type[])Boo.Lang.Builtins.array(typeof(Type), new TriggingTypeGenerator(this));
	}

	[Serializable]
	internal sealed partial class TriggingTypeGenerator : Boo.Lang.GenericGenerator<Type>
	{
		internal BasicRainyArea owner;

		public TriggingTypeGenerator(BasicRainyArea owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Every enumeration creates a new enumerator bound to the owner.
		/// </summary>
		public override IEnumerator<Type> GetEnumerator()
		{
			return new Enumerator(owner);
		}
	}
}
