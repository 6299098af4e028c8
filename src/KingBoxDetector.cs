/*
 * Reports staff hits to the real king, the fake king, or both, whichever are assigned. Any
 * StaffChargeHand that enters sends HitByStaff with the box side, the staff position and its
 * charge. A front box then tracks that staff each frame, passing on its position while it exists
 * and calling StopDeflecting once it is destroyed. A back box only reports the hit.
 */
using System;
using UnityEngine;

[Serializable]
public class KingBoxDetector : KingBossElement
{
	public King king;

	public KingFakeSecSys fakeKing;

	public bool isBackBox;

	public StaffChargeHand currentStaff;

	public bool hasStaff;

	public override void ResetFight()
	{
		this.hasStaff = false;
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		StaffChargeHand component = col.GetComponent<StaffChargeHand>();
		if (component)
		{
			this.currentStaff = component;
			this.hasStaff = true;
			if (this.king)
			{
				this.king.HitByStaff(this.isBackBox, component.transform.position, component.charge);
			}
			if (this.fakeKing)
			{
				this.fakeKing.HitByStaff(this.isBackBox, component.transform.position, component.charge);
			}
		}
	}

	public virtual void Update()
	{
		if (!this.isBackBox)
		{
			// The Unity null check turns true once the staff object is destroyed, which ends the
			// deflection on the next frame.
			if (this.hasStaff && !this.currentStaff)
			{
				this.hasStaff = false;
				if (this.king)
				{
					this.king.StopDeflecting();
				}
				if (this.fakeKing)
				{
					this.fakeKing.StopDeflecting();
				}
			}
			else if (this.hasStaff && this.currentStaff)
			{
				if (this.king)
				{
					this.king.UpdateStaffPosition(this.currentStaff.transform.position);
				}
				if (this.fakeKing)
				{
					this.fakeKing.UpdateStaffPosition(this.currentStaff.transform.position);
				}
			}
		}
	}
}
