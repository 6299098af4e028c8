/*
 * A MonoBehaviour whose Start and Update hooks do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class TeslaGUISlider : MonoBehaviour
{
	public TeslaGUISlider()
	{
	}
	
	public void Start()
	{
	}
	
	public void Update()
	{
	}
}
