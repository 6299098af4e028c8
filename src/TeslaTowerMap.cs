using System;
using UnityEngine;

/// <summary>
/// The tower map shown in game. A dynamic map follows where the player is; in the overview scenes
/// the whole tower is shown instead. everShown tells whether the player has opened the map since
/// the game was started. Each scene's piece of the map shows once the save has the scene seen.
/// </summary>
[Serializable]
public class TeslaTowerMap : MonoBehaviour
{
	[NonSerialized]
	public static bool everShown;

	[NonSerialized]
	public bool dynamic = true;

	public GameObject dynamicView;
	public GameObject overviewView;
	public GameObject[] scenes = new GameObject[0];

	public void Start()
	{
		everShown = true;
	}

	public void Reload()
	{
		if (dynamicView) dynamicView.SetActive(dynamic);
		if (overviewView) overviewView.SetActive(!dynamic);
		SavedGame.Load(s => {
			for (int i = 0; i < scenes.Length; i++)
				if (scenes[i]) scenes[i].SetActive(s.scenesOnMap[i]);
		});
	}
}
