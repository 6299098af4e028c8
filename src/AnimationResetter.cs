/*
 * Poses the object at time zero of its default clip by playing, rewinding and sampling it, then
 * stops playback so the pose stays.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationResetter : MonoBehaviour
{
	public virtual void Start()
	{
		GetComponent<Animation>().Play();
		GetComponent<Animation>()[GetComponent<Animation>().clip.name].time = 0f;
		GetComponent<Animation>().Sample();
		GetComponent<Animation>().Stop();
	}
}
