using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Tracks the player along x at moveSpeed and fires the beam cannon for beamDuration once within
/// 0.1 of the player.
/// </summary>
[Serializable]
public class KingXCannon : KingBossElement
{
	public float moveSpeed;

	public float beamDuration;

	public Animation anim;

	public bool isActive;

	private Transform locTrans;

	private BeamCannon beamCannon;

	public KingXCannon()
	{
		this.moveSpeed = 10f;
		this.beamDuration = 0.500f;
	}

	public virtual void Awake()
	{
		this.locTrans = base.transform;
		this.beamCannon = base.GetComponent<BeamCannon>();
	}

	public virtual void Update()
	{
		if (this.isActive)
		{
			float num = this.moveSpeed * Time.deltaTime;
			float x = Player.player.transform.position.x;
			float x2 = this.locTrans.position.x;
			float num2;
			if (!(x <= x2))
			{
				// Snaps to the player's x when this frame's step would overshoot.
				if (!(num >= x - x2))
				{
					Vector3 position2 = this.locTrans.position;
					position2.x = this.locTrans.position.x + num;
					this.locTrans.position = position2;
				}
				else
				{
					Vector3 position4 = this.locTrans.position;
					position4.x = x;
					this.locTrans.position = position4;
				}
			}
			if (!(x >= x2))
			{
				if (!(num >= x2 - x))
				{
					Vector3 position6 = this.locTrans.position;
					position6.x = this.locTrans.position.x - num;
					this.locTrans.position = position6;
				}
				else
				{
					Vector3 position8 = this.locTrans.position;
					position8.x = x;
					this.locTrans.position = position8;
				}
			}
			// Distance uses x2 from before this frame's move, so firing depends on the previous
			// position.
			num2 = Mathf.Abs(x2 - x);
			if (!(num2 >= 0.1f))
			{
				this.isActive = false;
				this.beamCannon.StartStaff();
				base.StartCoroutine(this.StaffTimer());
			}
		}
	}

	public virtual IEnumerator StaffTimer()
	{
		yield return new WaitForSeconds(this.beamDuration);
		this.beamCannon.StopStaff();
	}
}
