using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the clips of every sound link marked persistentInMemory, by clip link path id, so that
/// they play in any scene (SoundConfig.getClipFromPersistentBank). Found as "PersistentSoundBank".
/// </summary>
public class PersistentSoundBank : MonoBehaviour
{
	[System.NonSerialized]
	public static PersistentSoundBank instance;

	public AudioClip[] clips = new AudioClip[0];
	public int[] clipIDs = new int[0];

	private Dictionary<int, AudioClip> soundDictionary;

	public void Awake()
	{
		instance = this;
		BuildDictionary();
	}

	public void BuildDictionary()
	{
		soundDictionary = new Dictionary<int, AudioClip>();
		for (int i = 0; i < clips.Length; i++)
			soundDictionary[clipIDs[i]] = clips[i];
	}

	public AudioClip GetClip(int clipLinkPathId)
	{
		AudioClip clip;
		soundDictionary.TryGetValue(clipLinkPathId, out clip);
		return clip;
	}

	/// <summary>
	/// Collects the persistent links of all of SoundConfig's groups, each id once.
	/// </summary>
	public void Refresh()
	{
		List<AudioClip> clipList = new List<AudioClip>();
		List<int> idList = new List<int>();
		foreach (AudioClipLinkRef link in SoundConfig.config.AllClipLinkRefs())
		{
			if (!link.persistentInMemory || idList.Contains(link.clipLinkPathId))
				continue;
			AudioClipLink clipLink = link.ClipLinkChecked();
			if (clipLink && clipLink.clip)
			{
				clipList.Add(clipLink.clip);
				idList.Add(link.clipLinkPathId);
			}
		}
		clips = clipList.ToArray();
		clipIDs = idList.ToArray();
		BuildDictionary();
	}
}
