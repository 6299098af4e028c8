/*
 * Holds a serialized Resources path to an AudioClipLink and loads that asset lazily. The clip
 * getter returns the serialized _clip for persistent entries; otherwise it loads the link only in
 * the editor outside play mode, and in other cases it logs an error and returns null. Setters of
 * clip and persistentInMemory ignore assigned values.
 */
using UnityEngine;

[System.Serializable]
public class AudioClipLinkRef {
	private AudioClipLink clipLink;
	[System.NonSerialized]
	private static System.Collections.Generic.HashSet<int> unloadedAssets = new System.Collections.Generic.HashSet<int>();
	
	public AudioClip clip {
		get {
			// A persistent clip is still returned in play mode or a build, but an error is logged.
			if(persistentInMemory) { 
				if(!Application.isEditor || Application.isPlaying) Debug.LogError ("Something attempting to access persistent throught weird means, " + clipLinkPath);
				return 	_clip;
			} else {
				if(Application.isEditor && !Application.isPlaying) {
					if(!clipLink) clipLink = (AudioClipLink)Resources.Load(clipLinkPath);
					if(clipLink) {
						var clip = clipLink.clip;
						instanceID = clip.GetInstanceID();
						// The set is static, so removing this clip's instance ID affects every
						// instance.
						unloadedAssets.Remove (instanceID);
						return clip;
					} else {
						if(!string.IsNullOrEmpty(clipLinkPath)) Debug.LogError ("Had path and not clip. Path " + clipLinkPath);
						return null;
					}
				} else {
					Debug.LogError ("Something trying to retrieve sound by old method! " + clipLinkPath);
					return null;
				}
			}
		}
		
		set { }
	}
	
	public string clipLinkPath;
	
	private int _clipLinkPathID;
	private bool _generatedClipLinkPathID;
	public int clipLinkPathId {
		get {
			if(!_generatedClipLinkPathID) {
				_generatedClipLinkPathID = true;
				
				// The ID is the number after the last slash: "Sounds/42" gives 42. It is computed
				// once and cached.
				if(clipLinkPath == string.Empty) _clipLinkPathID = 0;
				else _clipLinkPathID = int.Parse(clipLinkPath.Substring(clipLinkPath.LastIndexOf('/')+1));
			}
			return _clipLinkPathID;
		}
	}

	private int instanceID;
	private bool undoRecorded;
	[SerializeField] private bool _persistentInMemory = false;
	
	public void PreloadIfPersistent() {
		if(persistentInMemory) Preload ();
	}
	
	public void Preload() {
		// The link loads regardless of editor state and is kept for later calls.
		if(!clipLink) clipLink = (AudioClipLink)Resources.Load(clipLinkPath);
	}
	
	/// <summary>
	/// Needs cleanliness, but forces clip availablity regardless of editor status.
	/// </summary>
	/// <returns>
	/// The clip checked.
	/// </returns>
	public AudioClipLink ClipLinkChecked() {
		if(!clipLink) clipLink = (AudioClipLink)Resources.Load(clipLinkPath);
		return clipLink;
	}
	
	public void Unload() {
		// Nothing is unloaded; the call only logs.
		Debug.LogError ("UNLOAD ATTEMPT DETECTED! " + clipLinkPath);
	}

	public bool persistentInMemory {
		get { return _persistentInMemory; }
		set { }
	}
	
	public AudioClip _clip;
}
