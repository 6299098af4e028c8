using UnityEngine;

/// <summary>
/// An overlay held in front of the camera, like the death screen: CameraController.Death puts a
/// copy under the camera and plays it, and Spawn stops it again.
/// </summary>
[System.Serializable]
public class CameraScreen : MonoBehaviour
{
	public void Play()
	{
		gameObject.SetActive(true);
		if (animation)
			animation.Play();
	}

	/// <summary>
	/// The screen is spent once stopped; a later death brings a new copy.
	/// </summary>
	public void Stop()
	{
		if (animation)
			animation.Stop();
		Destroy(gameObject);
	}
}
