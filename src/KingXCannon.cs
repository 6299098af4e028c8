/*
 * While isActive is set, slides the cannon along x toward the player by at most moveSpeed per
 * second, then fires a beam once it is lined up. Firing clears isActive and starts the BeamCannon
 * on the same object. StaffTimer stops the beam after beamDuration seconds, so each activation
 * fires once.
 */
using System;
using System.Collections;
using UnityEngine;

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
			float step = this.moveSpeed * Time.deltaTime;
			float playerX = Player.player.transform.position.x;
			float cannonX = this.locTrans.position.x;
			float distance;
			// Example: with step 0.5 and the player 3 units to the right, the cannon moves 0.5;
			// with the player 0.2 to the right, it snaps onto the player's x. The two branches
			// exclude each other, and equal x moves nothing.
			if (!(playerX <= cannonX))
			{
				if (!(step >= playerX - cannonX))
				{
					Vector3 position2 = this.locTrans.position;
					position2.x = this.locTrans.position.x + step;
					this.locTrans.position = position2;
				}
				else
				{
					Vector3 position4 = this.locTrans.position;
					position4.x = playerX;
					this.locTrans.position = position4;
				}
			}
			if (!(playerX >= cannonX))
			{
				if (!(step >= cannonX - playerX))
				{
					Vector3 position6 = this.locTrans.position;
					position6.x = this.locTrans.position.x - step;
					this.locTrans.position = position6;
				}
				else
				{
					Vector3 position8 = this.locTrans.position;
					position8.x = playerX;
					this.locTrans.position = position8;
				}
			}
			// Distance uses cannonX from before this frame's move, so firing depends on the previous
			// position.
			distance = Mathf.Abs(cannonX - playerX);
			if (!(distance >= 0.1f))
			{
				// Setting isActive again is what starts the next tracking run.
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
