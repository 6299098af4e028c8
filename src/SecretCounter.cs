/*
 * On Awake, loads the save and writes the found-orb count out of 9 into the TextMesh, adding the
 * time and signature once the speedrun counter reports completion.
 */
using UnityEngine;
using System;

[Serializable]
public class SecretCounter : MonoBehaviour {

	public void Awake () {
		SavedGame.Load (ShowSecrets);
	}

	internal void ShowSecrets (SavedGameState s) {
		var orbs = s.orbsFound;
		var counter = GetComponent<TextMesh>();
				
		var numSecrets = "SECRETS:             " + orbs.NumTrue() + "/9";
		
		if (SpeedrunCounter.IsCompleted()) {
		
			numSecrets += ( "\nTIME:                   " + SpeedrunCounter.TimeString());
			numSecrets += ("\n\n" + SpeedrunCounter.Signature());
		
		}

		counter.text = numSecrets;
	}

}
