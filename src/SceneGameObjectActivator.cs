/*
 * Activates one GameObject when its scene is entered. This component defines no exit or init
 * handler that would deactivate it again.
 */
using UnityEngine;

public class SceneGameObjectActivator : SceneBehaviour
{
	// --------------------------------------------------------------------
	// member variables
	// --------------------------------------------------------------------
	
	public GameObject target;
	
	// --------------------------------------------------------------------
	// called from SceneBehaviour
	// --------------------------------------------------------------------

	public override void OnSceneEnter() { target.SetActive(true); }
}
