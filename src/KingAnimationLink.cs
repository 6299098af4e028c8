/*
 * Forwards each parameterless public call, one for one, to the assigned King; the component keeps
 * no state and adds no logic, so any change in behaviour belongs in King.
 */
using System;
using UnityEngine;

[Serializable]
public class KingAnimationLink : MonoBehaviour
{
	public King king;

	public void EnergyAttackSpawn()
	{
		this.king.EnergyAttackSpawn();
	}

	public void SwordColliderOn()
	{
		this.king.SwordColliderOn();
	}

	public void SwordColliderOff()
	{
		this.king.SwordColliderOff();
	}

	public void SwordHitGround()
	{
		this.king.SwordHitGround();
	}

	public void MoveDeflectorForward()
	{
		this.king.MoveDeflectorForward();
	}

	public void ResetDeflector()
	{
		this.king.ResetDeflector();
	}

	public void SpawnBubble()
	{
		this.king.SpawnBubble();
	}

	public void BurstBubble()
	{
		this.king.BurstBubble();
	}

	public void BubbleSwordSlashDone()
	{
		this.king.BubbleSwordSlashDone();
	}

	public void Shout()
	{
		this.king.Shout();
	}

	public void HurtShout()
	{
		this.king.HurtShout();
	}

	/// <summary>
	/// The King method reached here is named HurtEffectSound, not HurtSoundEffect, so the two names
	/// have to be changed separately.
	/// </summary>
	public void HurtSoundEffect()
	{
		this.king.HurtEffectSound();
	}

	public void RunAttackSoundStart()
	{
		this.king.RunAttackSoundStart();
	}

	public void CrownOnGround()
	{
		this.king.CrownOnGround();
	}
}
