/*
 * Editor test settings asset, loaded lazily from Resources at Editor/TestCenterConfig and cached
 * by the static config property, holding component references and test flags.
 */
using System;
using UnityEngine;

public class TestCenterConfig: ScriptableObject
{
	[NonSerialized]
	private static TestCenterConfig testCenterConfig;
	public static TestCenterConfig config { get {
			// A failed load leaves null, so each access retries the load.
			if (!testCenterConfig)
				testCenterConfig = (TestCenterConfig)Resources.Load("Editor/TestCenterConfig", typeof(TestCenterConfig));
			return testCenterConfig;
		}
	}
	
	public CameraController cameraSet;
	public AmbienceControllerParent ambience;
	public MenuPrefabLoader menuLoader;
	public bool saveProgress;
	public bool invincible;
	public bool refreshScenesOnLoad;
	public bool useTestCenterSavedGame;
	
	public bool playSoundWhenDoneCompiling;
	public AudioClip doneCompilingSound;
	
	
	public TestCenterConfig() {
		useTestCenterSavedGame = true;
	}
}
