/*
 * Checks when enabled and every second after that. Once there is no joystick, the first joystick
 * is known, or a Custom or CustomSecond choice is loaded, it hides the renderer and stops
 * checking.
 */
using System;
using UnityEngine;

[Serializable]
public class UnknownControllerIcon : MonoBehaviour
{
	public UnknownControllerIcon()
	{
	}
	
	public void OnEnable()
	{
		this.disableMesh();
		this.InvokeRepeating("disableMesh", 1f, 1f);
	}
	
	public void disableMesh()
	{
		if (Input.GetJoystickNames().Length == 0
		|| GamepadMapping.KnownName(Input.GetJoystickNames()[0])) this.Stop();
		
		SettingsConfig.Load(delegate(SettingsConfigState s)
		{
			switch (s.controllerChoice)
			{
			case ControllerSet.Custom:
			case ControllerSet.CustomSecond:
				this.Stop();
				break;
			}
		});
	}
	
	public void Stop()
	{
		this.renderer.enabled = false;
		CancelInvoke("disableMesh");
	}
}
