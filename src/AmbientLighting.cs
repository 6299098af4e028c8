/*
 * Sets the scene's ambient light to this component's color when its scene is entered, and restores
 * the shared default grey when the scene is exited.
 */
using System;
using UnityEngine;

[Serializable]
public class AmbientLighting : SceneBehaviour
{
	[NonSerialized]
	public static Color standardAmbientColor = new Color(0.2f, 0.2f, 0.2f, 1f);

	public Color ambientColor;

	public AmbientLighting()
	{
		ambientColor = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public override void OnSceneInit()
	{
	}

	public override void OnSceneEnter()
	{
		RenderSettings.ambientLight = ambientColor;
	}

	public override void OnSceneExit()
	{
		RenderSettings.ambientLight = standardAmbientColor;
	}
}
