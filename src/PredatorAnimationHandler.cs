/*
 * Relays each of its public calls unchanged to the predator handed in through the write-only
 * predator property. That property must be set before any of these methods run, because none of
 * them checks for null.
 */
using System;
using UnityEngine;

[Serializable]
public class PredatorAnimationHandler : MonoBehaviour, IPredatorPart
{
	public IPredator predator
	{
		set { _predator = value; }
	}
	
	private IPredator _predator;
	
	public void attack()
	{
		_predator.endAttack();
	}
	
	public void launch()
	{
		_predator.endLaunch();
	}

	public void giveUpSound()
	{
		_predator.giveUpSound();
	}

	public void endGiveUp()
	{
		_predator.endGiveUp();
	}

	public void endExtraordinaryAnimation()
	{
		_predator.endExtraordinaryAnimation();
	}

	public void footstepSound()
	{
		_predator.footstepSound();
	}
}
