/*
 * Plays this object's default animation after random delays between minimumWaitTime and
 * maximumWaitTime. Each play notifies every IRandomPlayAnimationListener that Awake found on the
 * same GameObject. With fireOnce it plays once, waits one clip length, then deactivates the
 * GameObject; otherwise it repeats indefinitely.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RandomPlayAnimation : MonoBehaviour {
	public float minimumWaitTime = 1f;
	public float maximumWaitTime = 3f;
	
	public bool fireOnce;
	
	private List<IRandomPlayAnimationListener> listeners = new List<IRandomPlayAnimationListener>();
	
	public void Awake()
	{
		foreach (MonoBehaviour m in GetComponents<MonoBehaviour>())
		{
			if (m is IRandomPlayAnimationListener)
			{
				listeners.Add(m as IRandomPlayAnimationListener);
			}
		}
	}
	
	public void Start()
	{
		if (fireOnce)
		{
			StartCoroutine(WaitAndFireAndDeactivate());
		}
		else
		{
			StartCoroutine(WaitAndFireLoop());
		}
	}
	
	public IEnumerator WaitAndFireAndDeactivate()
	{
		yield return new WaitForSeconds(Random.Range(minimumWaitTime, maximumWaitTime));
		PlayAnimation();
		// Waits for the clip to finish, so deactivating doesn't cut the animation short.
		yield return new WaitForSeconds(animation.clip.length);
		gameObject.SetActive(false);
	}
	
	public IEnumerator WaitAndFireLoop()
	{
		// Loops until the coroutine is stopped, for example by deactivating or destroying the
		// GameObject.
		while (true)
		{
			yield return new WaitForSeconds(Random.Range(minimumWaitTime, maximumWaitTime));
			PlayAnimation();
		}
	}
	
	public void PlayAnimation()
	{
		animation.Play();
		foreach (IRandomPlayAnimationListener obj in listeners)
		{
			obj.OnAnimationPlayed();
		}
	}
}
