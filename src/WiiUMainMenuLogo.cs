/*
 * Static Show and Hide toggle the logo object and its camera clearing; the requested state is
 * remembered, so a logo woken later applies it in Awake.
 */
using UnityEngine;

public class WiiUMainMenuLogo : MonoBehaviour {
	
	[System.NonSerialized]
	public static WiiUMainMenuLogo logo;
	
	public Camera cam;
	
	[System.NonSerialized]
	static private bool currentStatus = true;
	
	public void Awake(){
		// The most recently woken instance wins.
		logo = this;
		
		if (currentStatus)
			Show();
		else
			Hide();
	}
	
	public static void Show(){
		currentStatus = true;
		if (logo){
			logo.gameObject.SetActive(true);
			if (logo.cam)
				logo.cam.clearFlags = CameraClearFlags.SolidColor;
		}
	}
	
	public static void Hide(){
		currentStatus = false;
		if (logo){
			logo.gameObject.SetActive(false);
			if (logo.cam)
				logo.cam.clearFlags = CameraClearFlags.Nothing;
		}
	}
}
