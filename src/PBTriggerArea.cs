using System;
using UnityEngine;

/// <summary>
/// Pushes the button of the PBTrigger beside it when the first player enters; it pushes again
/// only after every player has left.
/// </summary>
[Serializable]
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(PBTrigger))]
public class PBTriggerArea : BasicGenericTriggerArea<Player>
{
	public override void OnFirstEnter()
	{
		GetComponent<PBTrigger>().PushButton();
	}
}
