/*
 * Animates a set of targets from a trigger area. OnFirstEnter plays each target forward, and
 * OnLastEscape and OnLastDead both reverse them.
 */
using System;
using UnityEngine;

[Serializable]
public class SpringButtonAnimationArea : BasicGenericTriggerArea<SpringButtonKey> {

	public Animation[] targets;

	public SpringButtonAnimationArea() {
		targets = new Animation[0];
	}

	public override void OnFirstEnter() {
		foreach (Animation target in targets) {
			if (!target.isPlaying) target.Play();
			target[target.clip.name].speed = 1;
		}
	}

	public override void OnLastEscape() {
		Reverse();
	}

	public override void OnLastDead() {
		Reverse();
	}

	public void Reverse() {
		foreach (Animation target in targets) {
			// A stopped target is treated as finished and reverses from the clip's full length; a
			// playing target reverses from its current time.
			float t = target.isPlaying ? target[target.clip.name].time : target.clip.length;
			target.Play();
			target[target.clip.name].speed = -1;
			target[target.clip.name].time = t;
		}
	}

}
