using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Test builds' bug reports (F9): the scene, the saved game, the settings and the log are written
/// to a dated folder under BugReports in the save folder, then the game resumes.
/// </summary>
[Serializable]
public class BugReporter : MonoBehaviour
{
	[NonSerialized]
	private static BugReporter _instance;

	[NonSerialized]
	public bool showingBugBox;

	public static BugReporter instance
	{
		get
		{
			if (!_instance) _instance = new GameObject("BugReporter", typeof(BugReporter)).GetComponent<BugReporter>();
			return _instance;
		}
	}

	public void Awake()
	{
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void ScreenShotAndSend(string sceneName, Action<bool> resume, string saveYaml, string settingsYaml, string log = null)
	{
		showingBugBox = true;
		var folder = BuildConfig.savePath + "/BugReports/" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
		Directory.CreateDirectory(folder);
		File.WriteAllText(folder + "/Scene.txt", sceneName);
		File.WriteAllText(folder + "/SavedGame.asset", saveYaml);
		File.WriteAllText(folder + "/SettingsConfig.asset", settingsYaml);
		if (log != null) File.WriteAllText(folder + "/Log.txt", log);
		StopShowingBugBox(true);
		resume(true);
	}

	public void StopShowingBugBox(bool sent)
	{
		showingBugBox = false;
	}
}
