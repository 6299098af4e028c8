/*
 * Forbids ledge landing for each player that enters the trigger area and allows it again for that
 * player when it escapes.
 */
using UnityEngine;

[System.Serializable]
public class LedgeLandForbiddenArea : BasicGenericTriggerArea<Player>
{
	public override void OnEnter (Player p)
	{
		p.SetLedgeLandForbidden(true);
	}
	
	public override void OnEscape (Player p)
	{
		p.SetLedgeLandForbidden(false);
	}
}
