/*
 * Shows a barrier as open when its flag is set in the saved game. OpenBarrier plays the opening
 * and records the flag.
 */
using System;

using UnityEngine;

[Serializable]
public class TowerBarrier : SceneBehaviour {
	
	public Barrier barrier;

	public TowerBarrier() : base() {}

	public override void OnSceneInit ()
	{
		SavedGame.Load(delegate(SavedGameState s) {
			if ((s.openBarriers & barrier) != 0) {
				// play towerBarrier animation and set at normalizedTime = end
				animation.Play("BarrierOpen");
				// Jump to the last frame so a barrier opened earlier appears open at once.
				animation["BarrierOpen"].normalizedTime = 1f;
			}
		});
	}

	public override void OnSceneEnter ()
	{
	}

	public override void OnSceneExit ()
	{

	}

	public void OpenBarrier() {
			animation.Play("BarrierOpen");
			SavedGame.SaveBarrierOpen(barrier);
	}


}
