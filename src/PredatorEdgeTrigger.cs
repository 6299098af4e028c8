/*
 * Turns a predator as it enters this box trigger and ends that turn as it leaves. The
 * intraversible flag picks whether the turn is forced or voluntary, and the same flag picks the
 * matching turn-end call.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(BoxCollider))]
public class PredatorEdgeTrigger : BasicGenericTriggerArea<Predator>
{
	public TurnDirection turnTowards;
	public bool intraversible;

	public override void OnEnter(Predator predator)
	{
		if(intraversible == true)
			predator.ForcedTurn(turnTowards);
		else
			predator.VoluntaryTurn(turnTowards);
	}

	public override void OnEscape(Predator predator)
	{
		if(intraversible == true)
			predator.ForcedTurnEnd();
		else
			predator.VoluntaryTurnEnd();
	}

	/// <summary>
	/// Draws an editor icon at the trigger's position so the edge can be found in the scene view.
	/// </summary>
	public void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position,"PredatorEdgeTrigger.png", true);
	}
}
