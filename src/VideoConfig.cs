/*
 * Holds the intro material; config loads it from Resources "Standard/VideoConfig" on first use and
 * caches it statically.
 */
using System;
using UnityEngine;

[Serializable]
public class VideoConfig : ScriptableObject
{
	[NonSerialized]
	private static VideoConfig videoConfig;

	public Material intro;

	public static VideoConfig config
	{
		get
		{
			if (!videoConfig) videoConfig = (VideoConfig)Resources.Load("Standard/VideoConfig", typeof(VideoConfig));
			return videoConfig;
		}
	}
}
