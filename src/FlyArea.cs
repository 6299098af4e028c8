/*
 * Marks the static Player.player as in a fly zone while the area is occupied and clears the mark
 * when the last player escapes.
 */
using UnityEngine;

[System.Serializable]
public class FlyArea : BasicPlayerArea
{
	public override void OnFirstPlayerEnter ()
	{
		Player p = Player.player;
		if (p)
			p.inFlyZone = true;
	}
	
	public override void OnLastPlayerEscaped ()
	{
		Player p = Player.player;
		if (p)
			p.inFlyZone = false;
	}
}
