/*
 * A Player that enters this trigger while hanging from a ledge lets go. Other colliders and
 * players not hanging are ignored.
 */
using System;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(BoxCollider))]
public class LetGoOfLedgeZone : MonoBehaviour
{
	public void OnTriggerEnter(Collider other)
	{
		Player p = (Player)((Component)other).gameObject.GetComponent<Player>();
		if (p && p.IsLedgeHanging())
		{
			p.letGoOfLedge();
		}
	}
}
