/*
 * Trigger that ends any KingEnergyAttack entering it, playing its end sound and animation before
 * destruction.
 */
using System;
using UnityEngine;

[Serializable]
public class KingEnergyAttackLimit : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider col)
	{
		KingEnergyAttack component = col.GetComponent<KingEnergyAttack>();
		if (component)
		{
			component.DestroySelfAfterEnd();
		}
	}
}
