/*
 * Tracks whether the player is inside this box trigger. While the player is inside, it keeps
 * refreshing whether that player can currently be eaten.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(BoxCollider))]
public class PredatorReach : BasicGenericTriggerArea<Player>
{
	public bool withinReach;
	private bool _playerCanGetEaten;

	private Player _player;
	
	public bool playerCanGetEaten
	{
		get { return _playerCanGetEaten; }
	}
	
	public override void OnEnter(Player p)
	{
		withinReach = true;
		_player = p;
		_playerCanGetEaten = p.CanGetEaten();
	}
	
	public override void OnEscape(Player p)
	{
		withinReach = false;
	}

	public override void OnDead()
	{
		withinReach = false;
	}

	/// <summary>
	/// Reads CanGetEaten again from the last player that entered. _player is not cleared on escape
	/// or death.
	/// </summary>
	public override void TriggerAreaUpdate()
	{
		_playerCanGetEaten = _player.CanGetEaten();
	}
}
