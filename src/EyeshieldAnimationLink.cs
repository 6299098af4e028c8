/*
 * Forwards eyelid close and open sound calls to the linked orbBoss.
 */
using UnityEngine;

[System.Serializable]
public class EyeShieldAnimationLink : MonoBehaviour {
	public OrbBoss orbBoss;
	public void EyelidsCloseSound() {
		orbBoss.EyelidsCloseSound();
	}
	public void EyelidsOpenSound() {
		orbBoss.EyelidsOpenSound();
	}
}
