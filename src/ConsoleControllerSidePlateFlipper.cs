/*
 * On enable, this either sets the object's local Y rotation once from the saved controller choice
 * and then removes itself, or plays the side-plate in or out animation for the current controller
 * set and deactivates its GameObject.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ConsoleControllerSidePlateFlipper : MonoBehaviour
{
	public GUIAnimate flipper;
	public bool manualOnceOnly;
	public float manualTargetAngle;
	
	public void OnEnable()
	{
		if(manualOnceOnly)
			CheckIfFlipRequiredThenDestroy();
		else
		{
			CheckIfFlipRequiredInverted();
			gameObject.SetActive(false);
		}
	}

	public void CheckIfFlipRequiredInverted()
	{
		if(TeslagradInput.currentControllerSet==ControllerSet.Custom||
			TeslagradInput.currentControllerSet==ControllerSet.CustomSecond)
			flipper.PlayAnimationImportant("wiiUSidePlate_out");
		else
			flipper.PlayAnimationImportant("wiiUSidePlate_in");
	}

	public void CheckIfFlipRequiredThenDestroy()
	{
		float targetAngle = manualTargetAngle;
		Vector3 eu = transform.localEulerAngles;
		float originalEu = targetAngle;
		float originalAngle = 0;
		Vector3 eu2 = transform.localEulerAngles;
		
		// The rotation is applied inside the load callback, so it takes effect whenever the
		// settings arrive: Standard gets manualTargetAngle, any other choice gets 0. Destroy(this)
		// removes only this component.
		SettingsConfig.Load(s=>{
			if(s.controllerChoice==ControllerSet.Standard)
			{
				targetAngle = originalEu = manualTargetAngle;
				eu = transform.localEulerAngles;
				eu.y = originalEu;
				transform.localEulerAngles = eu;
			}
			else
			{
				targetAngle = originalAngle = 0;
				eu2 = transform.localEulerAngles;
				eu2.y = originalAngle;
				transform.localEulerAngles = eu2;
			}
			
			Destroy(this);});
	}
}
