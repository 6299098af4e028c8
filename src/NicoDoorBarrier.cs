/*
 * When the scene starts, shows the door already closed unless its barrier is saved as open.
 */
using UnityEngine;

public class NicoDoorBarrier : SceneBehaviour {
	public Barrier barrier;
	
	public override void OnSceneInit(){
		SavedGame.Load((SavedGameState s) => {
			if ((s.openBarriers & barrier) == 0) {
				animation.Play("DoorPreClosed");
				// Setting normalizedTime to 1 jumps the clip to its end, so the closed pose shows
				// at once.
				animation["DoorPreClosed"].normalizedTime = 1f;
			}
		});
	}
}
