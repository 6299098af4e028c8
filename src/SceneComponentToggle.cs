/*
 * Ties one Behaviour to the scene lifecycle: it is disabled at init and on exit and enabled on
 * enter, so it runs only while its scene is entered.
 */
using UnityEngine;

public class SceneComponentToggle : SceneBehaviour
{
	// --------------------------------------------------------------------
	// member variables
	// --------------------------------------------------------------------
	
	public Behaviour target;
	
	// --------------------------------------------------------------------
	// called from SceneBehaviour
	// --------------------------------------------------------------------

	public override void OnSceneInit() { target.enabled = false; }
	public override void OnSceneEnter() { target.enabled = true; }
	public override void OnSceneExit() { target.enabled = false; }
}
