/*
 * Puts a set of attractors back to snapshots taken in Awake when a Player enters this trigger
 * while dirty is set. Charges, positions and rotations are restored at once. Very high drag then
 * holds the bodies still for five physics steps before normal drag returns.
 */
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
		// The snapshot array is built once from the generator, so later resets go back to the same
		// state.
		attractorPositions = (AttractorPosition[])Builtins.array(typeof(AttractorPosition), new AttractorPositionGenerator(this));
	}

	/// <summary>
	/// Because this returns IEnumerator, Unity runs it as a coroutine.
	/// </summary>
	public virtual IEnumerator OnTriggerEnter(Collider collider)
	{
		if (dirty && ((Component)collider).GetComponent<Player>())
		{
			int resetIndex = 0;
			AttractorPosition[] resetPositions = attractorPositions;
			while (resetIndex < resetPositions.Length)
			{
				resetPositions[resetIndex].attractor.SetCharge(resetPositions[resetIndex].charge);
				resetPositions[resetIndex].transform.position = resetPositions[resetIndex].position;
				resetPositions[resetIndex].transform.rotation = resetPositions[resetIndex].rotation;
				// Drag of 1000 damps away any motion left from before the reset.
				resetPositions[resetIndex].rigidbody.drag = 1000f;
				resetPositions[resetIndex].rigidbody.angularDrag = 1000f;
				resetIndex++;
			}
			int i = 0;
			while (i < 5)
			{
				i++;
				yield return new WaitForFixedUpdate();
			}
			int releaseIndex = 0;
			AttractorPosition[] releasePositions = attractorPositions;
			while (releaseIndex < releasePositions.Length)
			{
				// Drag 0 and angular drag 0.05 are Unity's Rigidbody defaults.
				releasePositions[releaseIndex].rigidbody.drag = 0f;
				releasePositions[releaseIndex].rigidbody.angularDrag = 0.05f;
				releaseIndex++;
			}
		}
	}

	[Serializable]
	internal sealed partial class AttractorPositionGenerator : GenericGenerator<AttractorPosition>
	{
		/// <summary>
		/// Handed to the enumerator that builds the snapshots.
		/// </summary>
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
