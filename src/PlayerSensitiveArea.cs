/*
 * Keeps the player last passed to OnEnter in player. Any OnEscape call resets it to null.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerSensitiveArea :
BasicGenericTriggerArea< Player >
{
	[HideInInspector]
	public Player player;
	
	public
	override void OnEnter( Player p ) => player = p;
	
	public
	override void OnEscape( Player p ) => player = null;
}
