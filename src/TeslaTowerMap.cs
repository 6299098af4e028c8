using System;
using UnityEngine;

/// <summary>
/// The tower map shown in game. A dynamic map follows where the player is; in the overview scenes
/// the whole tower is shown instead. everShown tells whether the player has opened the map since
/// the game was started.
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

	public void Start()
	{
		everShown = true;
	}

	public void Reload()
	{
		if (dynamicView) dynamicView.SetActive(dynamic);
		if (overviewView) overviewView.SetActive(!dynamic);
	}
}
