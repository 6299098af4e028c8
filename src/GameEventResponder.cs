/*
 * Tracks every live responder in a static list, filled in Awake and emptied in OnDestroy, so
 * PlayerReset can reach all of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameEventResponder : MonoBehaviour
{
	public List<GameEventConnection> connections;
	
	public GameEventResponder() => connections = new List<GameEventConnection>();
	
	[NonSerialized]
	protected static List<GameEventResponder> responders = new List<GameEventResponder>();
	
	public void Awake() => responders.Add(this);
	
	public void OnDestroy() => responders.Remove(this);
	
	public static void PlayerReset()
	{
		foreach (GameEventResponder item in responders)
		{
			foreach (GameEventConnection connection in item.connections)
			{
				if (connection.gameEvent != GameEventEventType.PlayerReset || connection.response != GameEventRespondType.Destroy) continue;
				// Unity defers Destroy to the end of the frame, so OnDestroy cannot shrink the
				// list during this loop.
				UnityEngine.Object.Destroy(item.gameObject);
			}
		}
	}
}
