/*
 * On entry it calls fade.FadeInn and blocks the player's movement. On escape it calls fade.FadeOut
 * and unblocks it.
 */
using UnityEngine;

using System;
using Boo.Lang;

[Serializable]
public class FadeArea :
BasicGenericTriggerArea< Player >
{
	public Fade fade;
	
	public
	override void OnEnter( Player p )
	{
		fade.FadeInn();
		p.BlockMovement();
	}
	
	public
	override void OnEscape( Player p )
	{
		fade.FadeOut();
		p.UnBlockMovement();
	}
}
