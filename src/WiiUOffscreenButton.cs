using System;
using UnityEngine;

/// <summary>
/// The WiiU GamePad button that moves the game between the TV and the GamePad; its icon shows the
/// screen it moves to.
/// </summary>
[Serializable]
public class WiiUOffscreenButton : MonoBehaviour
{
	[NonSerialized]
	public static WiiUOffscreenButton button;

	public GameObject toGamePadIcon;
	public GameObject toTVIcon;

	public void Awake()
	{
		button = this;
		AdjustIcon();
	}

	public void AdjustIcon()
	{
		if (toGamePadIcon) toGamePadIcon.SetActive(!MenuPrefabLoader.onGamePad);
		if (toTVIcon) toTVIcon.SetActive(MenuPrefabLoader.onGamePad);
	}
}
