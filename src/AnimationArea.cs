/*
 * Plays the target animations forward while a player is inside the area and back toward their
 * start once the last player leaves or dies, keeping the event animations in step and telling
 * listener components when each run starts and ends. Entry drives forward playback; exit or death
 * queues Reverse through WhenReady, which waits while the area is marked ended but not stopped.
 * End and EndStop set those two flags. A shared counter is raised on each new action, and any
 * waiting coroutine that sees it change gives up, so only the latest scheduled callback runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class AnimationArea : BasicPlayerArea
{
	public Animation[] targets = new Animation[0];
	public Animation[] eventTargets = new Animation[0];
	
	private bool ended = false;
	private bool endStopped = false;
	public GameObject[] listeners;
	
	List<IAnimationAreaListener> animationListeners;
	/// <summary>
	/// Generation counter, raised on every entry and every Reverse; WaitAndCoroutine and WhenReady
	/// capture it and quit once it changes, so an end callback scheduled at value 1 is dropped
	/// after a player leaves and Reverse raises it to 2.
	/// </summary>
	int animationAreaCoroutines = 0;
	
	public override void Awake ()
	{
		animationListeners = new List<IAnimationAreaListener> ();
		
		foreach (GameObject go in listeners) {
			for (int i=0, compsLength=go.GetComponents<MonoBehaviour>().Length; i<compsLength; ++i)
				if (go.GetComponents<MonoBehaviour>()[i] is IAnimationAreaListener)
					animationListeners.Add (go.GetComponents<MonoBehaviour>()[i] as IAnimationAreaListener);
		}
	}
	
	public override void OnFirstPlayerEnter ()
	{
		// When the run has ended but not stopped, re-entering only raises the counter, which
		// cancels a Reverse still waiting in WhenReady and leaves the animations as they are.
		if (ended && !endStopped) {
			++animationAreaCoroutines;
			return;
		}
		++animationAreaCoroutines;
		ended = false;
		
		float passed = 0;
		float remaining = 0;
		foreach (Animation anim in targets) {
			if (!anim.isPlaying)
				anim.Play();
			anim[anim.clip.name].speed = 1;
			// passed is the furthest clip time and remaining the longest time left across targets:
			// clips at 2s of 5s and 1s of 3s give passed 2 and remaining max(3, 2) = 3.
			passed = Mathf.Max (passed, anim[anim.clip.name].time);
			remaining = Mathf.Max (remaining, anim[anim.clip.name].length - anim[anim.clip.name].time);
		}
		foreach (Animation anim in eventTargets) {
			if (!anim.isPlaying)
				anim.Play();
			// Event animations jump to the most advanced target's time so they line up with it.
			anim[anim.clip.name].time = passed;
		}
		
		// StartAnimation fires only when every target was still at time 0, i.e. a fresh run rather
		// than a resumed one.
		if (passed == 0)
			foreach (IAnimationAreaListener listener in animationListeners)
				listener.StartAnimation();
		foreach (IAnimationAreaListener listener in animationListeners)
			listener.ForwardAnimation();
		WaitAnd(remaining, delegate () {
			foreach (IAnimationAreaListener listener in animationListeners)
				listener.EndAnimation();
		});
	}
	
	public void WaitAnd (float t, System.Action f)
	{
		StartCoroutine(WaitAndCoroutine(t, f));
	}
	
	public IEnumerator WaitAndCoroutine (float t, System.Action f)
	{
		float endTime = Time.time + t;
		int routineVal = animationAreaCoroutines;
		while (animationAreaCoroutines == routineVal && Time.time < endTime)
			yield return null;
		if (animationAreaCoroutines != routineVal)
			yield break;
		f();
	}
	
	public override void OnLastPlayerEscaped ()
	{
		StartCoroutine(WhenReady(Time.time.ToString() + " player escape", Reverse));
	}
	
	public override void OnLastPlayerDead ()
	{
		StartCoroutine(WhenReady(Time.time.ToString() + " player dead", Reverse));
	}
	
	public void End ()
	{
		ended = true;
	}
	
	public void EndStop ()
	{
		endStopped = true;
	}
	
	public IEnumerator WhenReady (string msg, System.Action<string> f)
	{
		int routineVal = animationAreaCoroutines;
		while (animationAreaCoroutines == routineVal && (ended && !endStopped))
			yield return null;
		if (animationAreaCoroutines != routineVal)
			yield break;
		f(msg);
	}
	
	public void Reverse (string id)
	{
		++animationAreaCoroutines;
		ended = false;
		endStopped = false;
		
		float remaining = 0;
		float t;
		foreach (Animation anim in targets) {
			// A clip that is not playing is taken to sit at its end, so it reverses from its full
			// length; a playing clip reverses from its current time, and at speed -1 that time is
			// also how long it takes to reach 0.
			t = (!anim.isPlaying ? anim.clip.length : anim[anim.clip.name].time);
			anim.Play();
			remaining = Mathf.Max (remaining, t);
			anim[anim.clip.name].time = t;
			anim[anim.clip.name].speed = -1;
		}
		foreach (Animation anim in eventTargets) {
			// Event animations are stopped, not reversed.
			anim.Stop();
		}
		foreach (IAnimationAreaListener listener in animationListeners)
			listener.BackwardAnimation();
		WaitAnd(remaining, delegate () {
			foreach (IAnimationAreaListener listener in animationListeners)
				listener.EndBackwardAnimation();
		});
	}
}
