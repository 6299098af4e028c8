/*
 * Hides this lid object whenever the saved game records Faradeus as defeated. Otherwise it closes
 * the entry and exit gates once, the first time a player enters its trigger.
 */
using System;
using UnityEngine;

[Serializable]
public class PharadeusCloseLid : SceneBehaviour {

	/// <summary>
	/// Static, so every instance shares one closed state until OnSceneExit clears it. Without that
	/// reset, the gates would not close on a later visit.
	/// </summary>
	[NonSerializedAttribute]private static bool isClosed = false;
	
	public GameObject entryGate;
	public GameObject exitGate;

	public override void OnSceneInit() {
		int state = 0;
		SavedGame.Load(s=> {
			state = (int)s.defeatedBosses;
			if ((s.defeatedBosses & Boss.Faradeus) != 0) {
				gameObject.SetActive(false);
			}
		});
	}

	public override void OnSceneEnter() {
		int state = 0;
		SavedGame.Load(s=> {
			state = (int)s.defeatedBosses;
			if ((s.defeatedBosses & Boss.Faradeus) != 0) {
				gameObject.SetActive(false);
			}
		});
	}

	public override void OnSceneExit() {
		isClosed = false;
	}

	public void OnTriggerEnter (Collider col){
		if(!isClosed){
			Player player = col.gameObject.GetComponent(typeof(Player)) as Player;
			if(player){
				isClosed = true;
				entryGate.animation.Play("PharadeusEntryClose");
				exitGate.animation.Play("PharadeusExitGateClose");
			}
		}
	}
}
