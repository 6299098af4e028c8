/*
 * Starts the boss fight the first time a player enters the trigger. A static flag blocks repeats
 * from every instance until OnSceneExit re-arms it, and it is cleared even when no boss is linked.
 */
using System;
using UnityEngine;

[Serializable]
public class StartPharadeus : SceneBehaviour {
	public Pharadeus boss;
	[NonSerializedAttribute]private static bool canTrigger = true;
	
	public void OnTriggerEnter (Collider col) {
		if (canTrigger) {
			Player player = col.GetComponent(typeof(Player)) as Player;
			if (player) {
				canTrigger = false;
				if (boss) {
					boss.StartBossFight();
				}
			}
		}
	}
	
	public override void OnSceneInit() {
	}
	
	public override void OnSceneEnter() {
	}

	
	public override void OnSceneExit() {
		canTrigger = true;
	}
}
