/*
 * Shows this shade object only while its element reports blocked.
 */
using UnityEngine;

[System.Serializable]
public class TeslaGUIBlockShade : TeslaGUIElementListener
{
	public override void OnElementBlocked(bool blocked)
	{
		gameObject.SetActive(blocked);
		renderer.enabled = true;
	}
}
