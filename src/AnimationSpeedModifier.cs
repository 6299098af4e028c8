/*
 * Every frame, forces every animation state's playback speed to speedMultiplier.
 */
using UnityEngine;

[System.Serializable]
public class AnimationSpeedModifier : MonoBehaviour {
	public float speedMultiplier = 1;

	public void Update () {
		foreach (AnimationState state in animation) {
			state.speed = speedMultiplier;
		}
	}
}
