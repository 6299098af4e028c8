/*
 * Shows the cursor and a hover-highlighted button whose click opens url. Escape or the menu input
 * clears Scene.allScenes and loads the menu scene, and each frame the main screen plane is
 * rescaled to the current aspect ratio.
 */
using UnityEngine;
	
[System.Serializable]
public class EndDemoGreenlight : MonoBehaviour {
	public string url;
	public Transform mainScreenPlane;
	
	public Renderer greenlightButtonRend;
	public Material greenlightButtonNormalMat;
	public Material greenlightButtonMouseOverMat;
	
	private bool hasMouseOverMat;
	
	private Vector3 originalScale;
	private float originalScaleNumber = 1.7777778f;
	
	
	public void Awake () {
		Screen.showCursor = true;
		originalScale = transform.localScale;

	}
	
	public void Update () {
		var bounds = greenlightButtonRend.bounds;
		var minScreenPoint = Camera.main.WorldToScreenPoint(bounds.min);
		var maxScreenPoint = Camera.main.WorldToScreenPoint(bounds.max);
		
		Vector2 mousePosition = Input.mousePosition;
		
		// Hit test in screen space: the renderer's world bounds corners are projected, and the
		// mouse must lie strictly between them.
		if (mousePosition.x > minScreenPoint.x && mousePosition.x < maxScreenPoint.x && mousePosition.y > minScreenPoint.y && mousePosition.y < maxScreenPoint.y) {
		
			hasMouseOverMat = true;
			greenlightButtonRend.material = greenlightButtonMouseOverMat;
			
			if (Input.GetMouseButtonDown (0))
				Application.OpenURL (url);
			
		} else {
			// The flag restores the normal material once, on leaving, rather than every frame.
			if (hasMouseOverMat) {
				greenlightButtonRend.material = greenlightButtonNormalMat;
				hasMouseOverMat = false;
			}
		}
		
		if (Input.GetKeyDown(KeyCode.Escape) || TeslagradInput.GetKey (InputType.Menu)) {
			Scene.allScenes.Clear ();
			Application.LoadLevel ("100 Menu Cutscene");
		}
		
		// Scale factor is aspect over 1.7777778, e.g. a 4:3 screen gives 1.333 / 1.778 = 0.75 of
		// the scale saved in Awake.
		float currentScreenAspectRatio = (float)Screen.width / (float)Screen.height;
		if (mainScreenPlane)
			mainScreenPlane.localScale = originalScale * (currentScreenAspectRatio / originalScaleNumber);
	}
}
