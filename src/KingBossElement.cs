/*
 * Base for boss-fight parts: every hook is an empty virtual, so a subclass overrides only the
 * events it reacts to, and KingBossFightManager calls these hooks on each element it lists.
 */
using System;
using UnityEngine;

[Serializable]
public class KingBossElement : MonoBehaviour
{
	/// <summary>
	/// The manager sends this on scene init and on scene exit, so it can run before any StartFight.
	/// </summary>
	public virtual void ResetFight()
	{
	}

	public virtual void StartFight()
	{
	}

	public virtual void StartStageOne()
	{
	}

	public virtual void StartStageTwo()
	{
	}

	public virtual void StartStageThree()
	{
	}

	public virtual void CrownDead()
	{
	}

	public virtual void KingDead()
	{
	}

	public virtual void ChargeAttackStart()
	{
	}

	public virtual void ChargeAttackFinnish()
	{
	}

	public virtual void LargeEnergyAttackStart()
	{
	}

	public virtual void SpinnersOn()
	{
	}

	public virtual void SpinnersDoubleSpeed()
	{
	}

	public virtual void SpinnersOff()
	{
	}

	public virtual void KingEscalateLeft1()
	{
	}

	public virtual void KingEscalateLeft2()
	{
	}

	public virtual void KingEscalateRight1()
	{
	}

	public virtual void KingEscalateRight2()
	{
	}

	public virtual void KingEscalationReset()
	{
	}

	public virtual void CrownPickedUp()
	{
	}
}
