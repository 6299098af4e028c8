using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;

[Serializable]
public partial class AttractorResetter : MonoBehaviour
{
	public Attractor[] attractors;

	[NonSerialized]
	public bool dirty;

	private AttractorPosition[] attractorPositions;

	public virtual void Awake()
	{
		// Starting positions and charges are captured once in Awake and used as the reset targets.
		attractorPositions = (AttractorPosition[])Builtins.array(typeof(AttractorPosition), new AttractorPositionGenerator(this));
	}

	public virtual IEnumerator OnTriggerEnter(Collider collider)
	{
		if (dirty && ((Component)collider).GetComponent<Player>())
		{
			int num = 0;
			AttractorPosition[] array = attractorPositions;
			while (num < array.Length)
			{
				array[num].attractor.SetCharge(array[num].charge);
				array[num].transform.position = array[num].position;
				array[num].transform.rotation = array[num].rotation;
				// Very high drag keeps the reset bodies still for the 5 physics steps below, and
				// then the usual drag is restored.
				array[num].rigidbody.drag = 1000f;
				array[num].rigidbody.angularDrag = 1000f;
				num++;
			}
			int i = 0;
			while (i < 5)
			{
				i++;
				yield return new WaitForFixedUpdate();
			}
			int num2 = 0;
			AttractorPosition[] array2 = attractorPositions;
			while (num2 < array2.Length)
			{
				array2[num2].rigidbody.drag = 0f;
				array2[num2].rigidbody.angularDrag = 0.05f;
				num2++;
			}
		}
	}

	[Serializable]
	internal sealed partial class AttractorPositionGenerator : GenericGenerator<AttractorPosition>
	{
		internal AttractorResetter owner;

		public AttractorPositionGenerator(AttractorResetter owner)
		{
			this.owner = owner;
		}

		public override IEnumerator<AttractorPosition> GetEnumerator()
		{
			return new Enumerator(owner);
		}
	}
}
