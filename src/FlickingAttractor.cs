/*
 * Switches an attractor on and off on a timed sequence and fades between the two states. The
 * coroutine started on enable flips on after each wait. Update ramps effect toward 1 or 0, and
 * newEffect scales both the strength captured in Start and the buffer's malfunction factor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FlickingAttractor : BasicAttractor {
	public List<float> sequence = new List<float>(new float[]{0.5f});
	public float turningTime = 0.05f;
	
	public System.Collections.IEnumerator run() {
		foreach (float time in sequence) {
			// With the default sequence {0.5}, it turns on after 0.5 s and stays on once the list
			// runs out.
			yield return new WaitForSeconds(time);
			on = !on;
		}
	}
	
	private MagneticBuffer magneticBuffer;
	
	public override void Awake() {
		base.Awake();
		magneticBuffer = GetComponent<MagneticBuffer>();
	}
	private bool on = false;
	private float effect = 0;

	private float attractorStrength;
	private bool standardState;
	private float standardEffect;
	public void Start() {
		attractorStrength = attractor.strength;
		standardState = on;
		standardEffect = effect;
	}

	public void OnEnable() {
		StartCoroutine(run());
	}
	

	public void Update() {
		// At 60 fps with turningTime 0.05, effect moves about 0.33 per frame, so a full fade takes
		// three frames.
		if(!(effect >= 1) && on)
			newEffect(Mathf.Min(1, effect+Time.deltaTime/turningTime));
		else if(!(0>=effect) && !on)
			newEffect(Mathf.Max(0,effect-Time.deltaTime/turningTime));
	}

	public void newEffect(float s) {
		effect = s;
		magneticBuffer.SetMalfunctionFactor(s);
		attractor.strength = s*attractorStrength;
	}

	/// <summary>
	/// Restores the on state and effect captured in Start.
	/// </summary>
	public override void OnSceneEnter() {
		base.OnSceneEnter();
		on = standardState;
		effect = standardEffect;
	}

}
