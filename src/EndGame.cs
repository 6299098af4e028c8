/*
 * On any key press, saves end-game data, hands off the ambience audio and loads the menu cutscene.
 * SaveOperation detaches each child of the ambience controller at index 7, turns off looping and
 * adds an EndGame to it. Because that instance has a source, it only waits for the clip to end,
 * then unregisters and destroys its object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class EndGame : MonoBehaviour
{
	[System.NonSerialized]
	public static List<EndGame> transitionObjects = new List<EndGame>();
	
	AudioSource source;
	
	public void Update()
	{
		if (source)
		{
			if (!source.isPlaying)
			{
				transitionObjects.Remove(this);
				Destroy(gameObject);
			}
		}
		else if (Input.anyKeyDown)
		{
			SavedGame.SaveEndGame();
			SaveOperation();
			
			Scene.allScenes.Clear();
			
			Application.LoadLevel("100 Menu Cutscene");
		}
	}
	
	public void SaveOperation()
	{
		AmbienceController ac = AmbienceController.controllers[7];
		// Children are copied first so that reparenting them does not change the transform
		// collection while it is being enumerated.
		List<Transform> children = new List<Transform>();
		foreach (Transform child in ac.transform)
		{
			children.Add(child);
		}
		foreach (Transform child in children)
		{
			child.parent = null;
			EndGame et = child.gameObject.AddComponent<EndGame>();
			et.source = child.GetComponent<AudioSource>();
			et.source.loop = false;
			child.gameObject.hideFlags = HideFlags.DontSave;
			
			transitionObjects.Add(et);
		}
	}
}
