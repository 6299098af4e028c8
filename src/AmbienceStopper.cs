/*
 * When a collider carrying a Player component enters the trigger, a command is sent to every
 * ambience controller selected in a bitmask. The mask is stored in _controllers, with bit n
 * standing for enum value n. On its first read, the controllers getter also ORs in the bit of the
 * single controller field. The setter replaces the mask and rebuilds displayLabel as a
 * comma-separated list of the selected enum names.
 */
using System;
using UnityEngine;


using Debug=UnityEngine.Debug;
[System.Serializable]
public class AmbienceStopper : MonoBehaviour {
	
	[HideInInspector]
	public AmbienceControllerIndex controller;
	[SerializeField]
	public string displayLabel;
	[SerializeField]
	private int _controllers;
	[SerializeField]
	private bool usingControllers;
	public int controllers
	{
		get
		{
			if(!usingControllers)
			{
				usingControllers = true;
				// This runs once, guarded by usingControllers. For example, a controller value of
				// 2 ORs in 4 (1 << 2).
				_controllers |= (1 << (int)controller);
			}
			return _controllers;
		}
		set
		{
			{
				_controllers = value;
				displayLabel = string.Empty;
				// first becomes true after the first name is appended, so commas only go between
				// names. For example, mask 5 (bits 0 and 2) gives the two names joined by a single
				// comma.
				var first = false;
				foreach(AmbienceControllerIndex controlIndex in Enum.GetValues(typeof(AmbienceControllerIndex)))
				{
					if((_controllers & (1 << (int)controlIndex)) != 0)
					{
						if(first)
							displayLabel += ",";
						displayLabel += Enum.GetName(typeof(AmbienceControllerIndex), controlIndex);
						first = true;
					}
				}
			}
		}
	}

	public float cancelFadeOutTime = 3f;
	public AmbienceStopperAction action;

	[NonSerialized]
	public Transform _localTransform;

	public Transform localTransform {
		get {
			// The cache is NonSerialized, so it is empty after load and gets filled on first
			// access.
			if(!_localTransform)
				_localTransform = transform;

			return _localTransform;
		}
	}


	
	[NonSerialized]
	public Matrix4x4 appliedMat4x4;
	[NonSerialized]
	public Vector2[] corners;

	[NonSerialized]
	public Vector3 boxSize;
	[NonSerialized]
	public Vector3 boxPosition;
	[NonSerialized]
	public BoxCollider boxCollider;
	[NonSerialized]
	public bool noBoxCollider;
	
	public void OnTriggerEnter(Collider other)
	{		
		if(other.GetComponent<Player>())
		{
			AmbiencePriority priority;
			// KillBoth sends its commands at Secondary priority, and every other action sends at
			// Primary.
			if(action == AmbienceStopperAction.KillBoth)
				priority = AmbiencePriority.Secondary;
			else
				priority = AmbiencePriority.Primary;
			
			foreach(var controlIndex in Enum.GetValues(typeof(AmbienceControllerIndex)))
			{
				// This reads through the getter, so the first trigger can still fold in the single
				// controller bit.
				if((1 << (int)controlIndex & controllers) != 0)
				{
					// Every command has an empty name and zero volume, fade-in and duration. Only
					// the controller, the priority and cancelFadeOutTime differ between commands.
					AmbienceController.Command(new AmbienceTriggerCommand{
						controllerIndex = (AmbienceControllerIndex)controlIndex,
						name = string.Empty,
						volume = 0f,
						priority = priority,
						fadeInTime = 0f,
						cancelFadeOutTime = cancelFadeOutTime,
						duration = 0f,
						onlyOnce = false,
					});
				}
			}
		}
	}
	
	public void OnDrawGizmos()
	{
	}
}
