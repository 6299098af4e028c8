/*
 * Sets the global time scale from the inspector value at start.
 */
using UnityEngine;
using System;

[Serializable]
public class SetTimeScale : MonoBehaviour
{
	public float timescale = 1;
	
	public void Start()
	{
		Time.timeScale = timescale;
	}
}
