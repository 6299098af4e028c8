using System;
using UnityEngine;

/// <summary>
/// An asset holding one clip, loaded by path through AudioClipLinkRef and AmbienceSet.
/// </summary>
[Serializable]
public class AudioClipLink : ScriptableObject
{
	public AudioClip clip;
}
