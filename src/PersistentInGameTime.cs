using UnityEngine;

    /// <summary>
    /// Persistent in-game time.
    /// </summary>
    [System.SerializableAttribute]	
    public class PersistentInGameTime : MonoBehaviour
    {
	    [System.NonSerializedAttribute]
	    public bool spent = false;
	    [System.NonSerializedAttribute]
	    public bool willEscapeToRoot = true;
	    public void Awake()	
	    {
		    if (Application.isPlaying) // don't do anything in the editor, only when the scene runs!
		    {
		        // Marks that Awake has run in play mode; the flag is never read back here.
		        spent = true;
		        if (willEscapeToRoot)
		    	    transform.parent = null;
		        gameObject.tag = "DontSave";
		        // DontSaveInEditor keeps the detached object out of saved scene data, and
		        // NotEditable blocks inspector edits.
		        gameObject.hideFlags = HideFlags.DontSaveInEditor | HideFlags.NotEditable;
		    }
	    }
    }
