// Stand-in for ex2D's exSpriteAnimState (the ex2D sprite plug-in): one clip as an exSpriteAnimation plays it.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class exSpriteAnimState
{
	public string name;

	public exSpriteAnimClip clip;

	public float length;

	// This state's playback rate; it multiplies the clip's own speed.
	public float speed = 1f;

	// Seconds into the clip.
	public float time;

	public WrapMode wrapMode;

	// The time at which each frame ends.
	public List<float> frameTimes = new List<float>();

	public exSpriteAnimState(exSpriteAnimClip clip)
	{
		this.clip = clip;
		name = clip.name;
		wrapMode = clip.wrapMode;
		float end = 0f;
		foreach (exSpriteAnimClip.FrameInfo frame in clip.frameInfos)
		{
			end += frame.length;
			frameTimes.Add(end);
		}
		length = end;
	}

	// The frame shown at a time already wrapped into [0, length].
	public int FrameAt(float wrappedTime)
	{
		for (int i = 0; i < frameTimes.Count; i++)
			if (wrappedTime < frameTimes[i]) return i;
		return frameTimes.Count - 1;
	}

	public float FrameStart(int frame)
	{
		return frame <= 0 || frameTimes.Count == 0 ? 0f : frameTimes[Mathf.Min(frame, frameTimes.Count) - 1];
	}
}
