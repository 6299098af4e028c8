using System;
using UnityEngine;

/// <summary>
/// Starts a new game from the menu: scene is the opening scene that the menu scene holds, and the
/// player comes in at its first checkpoint. Loading a saved game removes the opening scene instead.
/// </summary>
[Serializable]
public class IntroMenuTrigger : MonoBehaviour
{
	[NonSerialized]
	public static IntroMenuTrigger trigger;

	public GameObject scene;

	public void Awake()
	{
		trigger = this;
	}

	public void TriggerFromMenu()
	{
		scene.GetComponent<Scene>().checkpoints[0].NewTarget();
	}
}
