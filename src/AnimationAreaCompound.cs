/*
 * Plays each target animation forward when the first player enters any child area of the compound,
 * and plays it backward from where it stands once the last player escapes or dies.
 */
using UnityEngine;

[System.Serializable]
public class AnimationAreaCompound : PlayerAreaCompound
{
	public Animation[] targets = new Animation[0];
	
	public override void OnFirstPlayerEnter ()
	{
		foreach (Animation anim in targets) {
			if (!anim.isPlaying)
				anim.Play();
			anim[anim.clip.name].speed = 1f;
		}
	}
	
	public override void OnLastPlayerEscaped ()
	{
		Reverse();
	}
	
	public override void OnLastPlayerDead ()
	{
		Reverse();
	}
	
	public void Reverse ()
	{
		float t;
		foreach (Animation anim in targets) {
			// A stopped clip reverses from its full length; a playing one reverses from its
			// current time.
			t = (!anim.isPlaying ? anim.clip.length : anim[anim.clip.name].time);
			anim.Play();
			anim[anim.clip.name].speed = -1f;
			anim[anim.clip.name].time = t;
		}
	}
}
