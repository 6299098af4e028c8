/*
 * Trigger that makes any entering KingEnergyAttack brake until it stops and ends itself.
 */
using System;
using UnityEngine;

[Serializable]
public class KingEnergyAttackSlowDown : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider col)
	{
		KingEnergyAttack component = col.GetComponent<KingEnergyAttack>();
		if (component)
		{
			component.SlowDown();
		}
	}
}
