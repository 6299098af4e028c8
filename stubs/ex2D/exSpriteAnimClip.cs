// Stand-in for ex2D's exSpriteAnimClip (the ex2D sprite plug-in): a sprite animation, a list of atlas frames
// each shown for its own length in seconds.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class exSpriteAnimClip : ScriptableObject
{
	[Serializable]
	public class FrameInfo
	{
		public exAtlas atlas;

		public int index;

		public float length;
	}

	public List<FrameInfo> frameInfos = new List<FrameInfo>();

	// An animation event: when playback passes `time` seconds into the clip, methodName is sent to the object.
	[Serializable]
	public class EventInfo
	{
		public float time;

		public string methodName;
	}

	public List<EventInfo> eventInfos = new List<EventInfo>();

	public WrapMode wrapMode = WrapMode.Once;

	// Playback rate of the clip; a playing state's own speed multiplies it.
	public float speed = 1f;

	// The clip's length in seconds: every frame's length added up.
	public float length
	{
		get
		{
			float total = 0f;
			foreach (FrameInfo frame in frameInfos) total += frame.length;
			return total;
		}
	}

	// A time on the clip's endless timeline brought back into [0, length] as the wrap mode plays it.
	public float WrapSeconds(float seconds, WrapMode wrapMode)
	{
		float total = length;
		if (total <= 0f) return 0f;
		switch (wrapMode)
		{
			case WrapMode.Loop:
				return Mathf.Repeat(seconds, total);
			case WrapMode.PingPong:
				return Mathf.PingPong(seconds, total);
			default:
				return Mathf.Clamp(seconds, 0f, total);
		}
	}
}
