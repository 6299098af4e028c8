/*
 * Loads the menu cutscene scene on its first update.
 */
using UnityEngine;
using System;

[Serializable]
public class Outro : MonoBehaviour
{
	public void Update()
	{
		Application.LoadLevel("100 Menu Cutscene");
	}
}
