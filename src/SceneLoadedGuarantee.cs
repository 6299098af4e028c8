/*
 * Makes sure a scene is ready before play continues, whether the player enters the trigger or
 * WaitAndGuarantee runs as a coroutine. If sceneName is still loading, it optionally shows the
 * loading screen and waits 0.3 seconds. If loading is still underway after that, it pauses the
 * game and yields each frame until loading ends, then unpauses. If loading finished during the
 * short wait, it only hides the loading screen.
 */
using System.Collections;
using UnityEngine;

public class SceneLoadedGuarantee : MonoBehaviour
{
	public string sceneName;
	public LoadingScreenMode loadingScreenMode;

	/// <summary>
	/// Unity runs an IEnumerator OnTriggerEnter as a coroutine, which is what lets the waits below
	/// suspend it.
	/// </summary>
	public IEnumerator OnTriggerEnter(Collider collider)
	{
		Player player = collider.GetComponent<Player>();
		if (player && SceneLoader.CurrentlyLoading(sceneName))
		{
			LoadingScreenStart();

			if (loadingScreenMode != LoadingScreenMode.DontUseLoadingScreen)
			{
				yield return new WaitForSeconds(0.3f);
			}

			// Checked again because loading may have finished during the delay, which avoids a
			// needless pause.
			if (SceneLoader.CurrentlyLoading(sceneName))
			{
				PauseCenter.Pause(true);
				while (SceneLoader.CurrentlyLoading(sceneName))
				{
					yield return null;
				}

				LoadingScreenStop();
				PauseCenter.Unpause(true);
			}
			else
			{
				LoadingScreenStop();
			}
		}
	}

	public IEnumerator WaitAndGuarantee()
	{
		if (SceneLoader.CurrentlyLoading(sceneName))
		{
			LoadingScreenStart();
			if (loadingScreenMode != LoadingScreenMode.DontUseLoadingScreen)
			{
				yield return new WaitForSeconds(0.3f);
			}

			if (SceneLoader.CurrentlyLoading(sceneName))
			{
				PauseCenter.Pause(true);
				while (SceneLoader.CurrentlyLoading(sceneName))
				{
					yield return null;
				}

				LoadingScreenStop();
				PauseCenter.Unpause(true);
			}
			else
			{
				LoadingScreenStop();
			}
		}
	}

	private void LoadingScreenStart()
	{
		if (loadingScreenMode != LoadingScreenMode.DontUseLoadingScreen)
		{
			CameraController.LoadingPause();
		}
	}

	private void LoadingScreenStop()
	{
		if (loadingScreenMode != LoadingScreenMode.DontUseLoadingScreen)
		{
			CameraController.LoadingUnpause();
		}
	}
}
