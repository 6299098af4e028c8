/*
 * On scene entry, poses the animation at its clip's first frame, then stops it.
 */
using UnityEngine;

public class SceneAnimationResetter : SceneBehaviour
{
	public override void OnSceneEnter()
	{
		animation.Play();
		animation[animation.clip.name].time = 0;
		animation.Sample();
		animation.Stop();
	}
}
