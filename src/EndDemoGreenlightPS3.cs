/*
 * Returns to the menu scene on Escape or the menu input, first clearing Scene.allScenes.
 */
using UnityEngine;

[System.Serializable]
public class EndDemoGreenlightPS3 : MonoBehaviour {
	public void Update () {
		if (Input.GetKeyDown(KeyCode.Escape) || TeslagradInput.GetKey (InputType.Menu)) {
			Scene.allScenes.Clear ();
			Application.LoadLevel ("100 Menu Cutscene");
		}
	}
}
