/*
 * Plays this object's animation and calls PushButton after a random delay between minimumWaitTime
 * and maximumWaitTime, either once (then deactivating the object) or repeatedly. Start and
 * OnEnable share the lightningOn flag so only one firing coroutine starts, and OnDisable clears it
 * so re-enabling starts a new one.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class PBAnimationTrigger : PBTrigger {
	public float minimumWaitTime, maximumWaitTime;
	public bool fireOnce;
	public bool dontFireIfVertexLit;
	public bool paused;
	
	bool animationDisabled;
	bool lightningOn;
	
	public PBAnimationTrigger () {
		minimumWaitTime = 1f;
		maximumWaitTime = 3f;
	}
	
	public void Start () {
		CameraController controller = CameraController.controller;
		Camera cam = (controller) ? controller.cam : null;
		bool isVertexLit = cam && cam.actualRenderingPath == RenderingPath.VertexLit;
		// Only the animation is suppressed under vertex-lit rendering; PushButton still fires.
		this.animationDisabled = dontFireIfVertexLit && isVertexLit;
		if(!lightningOn)
		{
			lightningOn = true;
			if(fireOnce)
				StartCoroutine(WaitAndFireAndDeactivate());
			else
				StartCoroutine(WaitAndFireLoop());
		}
	}
	
	public void OnEnable () {
		if(!lightningOn)
		{
			lightningOn = true;
			if(fireOnce)
				StartCoroutine(WaitAndFireAndDeactivate());
			else
				StartCoroutine(WaitAndFireLoop());
		}
	}
	
	public void OnDisable () {
		lightningOn = false;
	}
	
	public IEnumerator WaitAndFireAndDeactivate () {
		yield return new WaitForSeconds(UnityEngine.Random.Range(minimumWaitTime, maximumWaitTime));
		if(!animationDisabled)
			this.animation.Play();
		PushButton();
		// Deactivation waits for the clip's full length.
		yield return new WaitForSeconds(this.animation.clip.length);
		gameObject.SetActive(false);
	}
	
	public IEnumerator WaitAndFireLoop () {
		while(true) {
			// While paused, the wait still runs each cycle but nothing fires.
			yield return new WaitForSeconds(UnityEngine.Random.Range(minimumWaitTime, maximumWaitTime));
			if(!paused) {
				if(!animationDisabled)
					this.animation.Play();
				PushButton();
			}
		}
	}
}
