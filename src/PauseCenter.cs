using UnityEngine;

/// <summary>
/// Pauses the game while scenes load. Pauses nest: the game runs again once every Pause has had
/// its Unpause. With pauseSounds the pause listeners (looping sounds) are paused too.
/// </summary>
public static class PauseCenter
{
	private static int pauses;
	private static bool soundsPaused;

	public static void Pause(bool pauseSounds)
	{
		if (pauses++ == 0)
			Time.timeScale = 0;
		if (pauseSounds && !soundsPaused && MenuPrefabLoader.loader)
		{
			soundsPaused = true;
			MenuPrefabLoader.loader.OnPauseToListeners();
		}
	}

	public static void Unpause(bool pauseSounds)
	{
		if (pauses == 0 || --pauses > 0)
			return;
		Time.timeScale = MenuPrefabLoader.timeSetting;
		if (soundsPaused && MenuPrefabLoader.loader)
			MenuPrefabLoader.loader.OnUnpauseToListeners();
		soundsPaused = false;
	}
}
