/*
 * When the player enters, destroys, for each listed scene name, the GameObject found by an exact
 * name lookup.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneDestroyer : MonoBehaviour
{
	public List<string> sceneNames;

	public void OnTriggerEnter(Collider collider)
	{
		Player player = collider.GetComponent<Player>();
		if (player)
		{
			foreach (string name in sceneNames)
			{
				// The lookup name must match exactly, including the two trailing newlines.
				string destroyer = "SceneDestroyer " + name + "\n\n";
				GameObject toDestroy = GameObject.Find(destroyer);

				GameObject.Destroy(toDestroy);
			}
		}
	}
}
