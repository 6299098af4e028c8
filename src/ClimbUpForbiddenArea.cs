/*
 * Forbids climbing up on the static Player.player while a player is in the area and allows it
 * again when the last one escapes; death leaves the flag unchanged.
 */
using UnityEngine;

[System.Serializable]
public class ClimbUpForbiddenArea : BasicPlayerArea
{
	public override void OnFirstPlayerEnter ()
	{
		Player p = Player.player;
		if (p)
			p.climbUpForbidden = true;
	}
	
	public override void OnLastPlayerEscaped ()
	{
		Player p = Player.player;
		if (p)
			p.climbUpForbidden = false;
	}
}
