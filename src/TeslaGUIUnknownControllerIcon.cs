/*
 * A GUI icon that hides its mesh on flip-out. On flip-in it shows the mesh only when the
 * controller setting is Standard or CustomFirst and the first joystick name is not known.
 */
using System;
using UnityEngine;

[Serializable]
public class TeslaGUIUnknownControllerIcon : TeslaGUIElement
{
	public TeslaGUIUnknownControllerIcon()
	{
	}
	
	public override float OnMouseOver()
	{
		return 0f;
	}
	
	public override float OnMouseOverEnd(bool clicked)
	{
		return 0f;
	}
	
	public override float OnFlipOut(bool silent)
	{
		this.SetMeshTo(false);
		return 0f;
	}
	
	public override float OnFlipIn()
	{
		// The mesh is set inside the settings callback, and when either condition fails the mesh
		// is left as it was.
		SettingsConfig.Load(delegate(SettingsConfigState s)
		{
			var flag_1 = (s.controllerChoice == ControllerSet.Standard
			           || s.controllerChoice == ControllerSet.CustomFirst);
			var flag_2 = (Input.GetJoystickNames().Length != 0
			           	&& !GamepadMapping.KnownName(Input.GetJoystickNames()[0]));

			if (flag_1 && flag_2) this.SetMeshTo(true);
		});

		return 0f;
	}
}
