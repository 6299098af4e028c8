/*
 * Loads the level at build index 0 when the menu input is pressed.
 */
using UnityEngine;

[System.Serializable]
public class EndDemoWiiU : MonoBehaviour {
	public void Update () {
		if (TeslagradInput.GetKey (InputType.Menu))
			Application.LoadLevel (0);
	}
}
