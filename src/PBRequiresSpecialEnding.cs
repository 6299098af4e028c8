/*
 * Forwards a button press to the IPBListener components on target only when the save's completion
 * matches mode; complete means every Orb value has been found.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PBRequiresSpecialEnding : MonoBehaviour, IPBListener {
	public RequireSpecialEndingMode mode;
	
	public GameObject target;
	
	private List<IPBListener> listeners;
	
	public PBRequiresSpecialEnding() {
		listeners = new List<IPBListener>();
	}
	
	public void Awake () {
		var behaviours = target.GetComponents<MonoBehaviour>();
		for (var i = 0; i < behaviours.Length; i++)
			if (behaviours[i] is IPBListener)
				listeners.Add (behaviours[i] as IPBListener);
	}

	public void OnPushButton () {
		var gameComplete = false;

		SavedGame.Load(delegate (SavedGameState s) {
			var slots = System.Enum.GetValues(typeof(Orb)).Length;
			if (s.orbsFound.NumTrue() == slots)
				gameComplete = true;
		});
	
		// && binds tighter than ||, so e.g. RequireNotSpecialEnding with orbs still missing
		// forwards the press. gameComplete is read right after Load returns, so only a callback
		// run before then counts.
		if (mode == RequireSpecialEndingMode.RequireSpecialEnding && gameComplete || mode == RequireSpecialEndingMode.RequireNotSpecialEnding && !gameComplete)
			foreach (IPBListener listener in listeners) if (listener != null) listener.OnPushButton ();
	}
}
