using System;
using UnityEngine;

/// <summary>
/// An autotile strip that steps through its set's frames, at the set's rate or, with
/// useFramerateOverride, one frame per _frameDuration seconds (conveyor belts tie it to their
/// speed).
/// </summary>
[Serializable]
public class AutotileAnimation : Autotile
{
	public bool useFramerateOverride;
	public float _frameDuration = 1f / 12f;

	float frameTime;

	public float frameDuration {
		get {
			if (useFramerateOverride)
				return _frameDuration;
			AutotileConfig.AnimationSet set;
			return AutotileConfig.config.animationSets.TryGetValue(tilesetKey, out set) && set.framesPerSecond > 0 ? 1f / set.framesPerSecond : _frameDuration;
		}
	}

	public void Update()
	{
		frameTime += Time.deltaTime;
		float d = frameDuration;
		if (d <= 0 || frameTime < d)
			return;
		int steps = (int)(frameTime / d);
		frameTime -= steps * d;
		frame = (frame + steps) % frameCount;
		RewriteUVsHack();
	}
}
